/*
 * Stores each child UIWidget, inactive ones included, with its Start depth so SetBaseDepth can
 * offset the group.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWidgetDepthController : MonoBehaviour {
    List<UIWidget> widgetList;
    List<int> originalDepthList;

	void Start () {
        widgetList = new List<UIWidget>();
        originalDepthList = new List<int>();

        var widgets = this.gameObject.GetComponentsInChildren<UIWidget>(true);

        for (int i = 0; i < widgets.Length; ++i) {
            widgetList.Add(widgets[i]);
            originalDepthList.Add(widgets[i].depth);
        }
	}
	
    public void SetBaseDepth(int baseDepth) {
        for (int i = 0; i < widgetList.Count; ++i) {
            var widget = widgetList[i];
            // Uses the stored depths, so calls do not stack: an original depth of 3 gives 103 with
            // base 100, then 203 with base 200.
            widget.depth = originalDepthList[i] + baseDepth;
        }
    }
}
