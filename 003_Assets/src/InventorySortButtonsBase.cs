/*
 * Shared base for the hero and equipment sort panels, holding their button and label lists.
 * SetShown(true) activates the panel at local y 0. SetShown(false) deactivates it and moves it to
 * HidingYPos.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventorySortButtonsBase : MonoBehaviour
{
    public float HidingYPos;
    public List<UIButton> Buttons;
    public List<UILabel> ButtonLabels;

    /// <summary>
    /// Stays false until SetShown is called, whatever the object's active state is.
    /// </summary>
    private bool isShown = false;
    public bool IsShown
    {
        get
        {
            return isShown;
        }
    }

    public void SetShown(bool isShown)
    {
        if (isShown)
        {
            gameObject.SetActive(true);
            var pos = gameObject.transform.localPosition;
            pos.y = 0;
            gameObject.transform.localPosition = pos;
            this.isShown = isShown;
        }
        else
        {
            gameObject.SetActive(false);
            var pos = gameObject.transform.localPosition;
            pos.y = HidingYPos;
            gameObject.transform.localPosition = pos;
            this.isShown = isShown;
        }
    }
}
