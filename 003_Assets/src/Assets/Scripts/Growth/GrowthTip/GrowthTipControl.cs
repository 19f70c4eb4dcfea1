/*
 * Manages a set of growth tip buttons and matching description panels keyed by GrowthTipType. Init
 * must run first: it subscribes to each item's click event, fills both lookup maps and hides every
 * panel. A click, or SelectRandomItem, moves the focus image to the chosen item and shows only
 * that type's panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrowthTipControl : MonoBehaviour {
    public UILabel TitleLabel;

    public GrowthTipItem[] ItemList;
    GrowthTipItem selectedItem;

    public GrowthTipDescPanel[] DescPanelList;
    GrowthTipDescPanel selectedDescPanel;

    Dictionary<GrowthTipType, GrowthTipItem> ItemMap = new Dictionary<GrowthTipType, GrowthTipItem>();
    Dictionary<GrowthTipType, GrowthTipDescPanel> DescPanelMap = new Dictionary<GrowthTipType, GrowthTipDescPanel>();

    public void Init() {
        TitleLabel.text = ConstString.UI_GrowthTip_Title;

        for (int i = 0; i < ItemList.Length; ++i) {
            var item = ItemList[i];
            item.OnItemClicked += OnItemClicked;
            // If two items share a TipType, the later one replaces the earlier in the map, though
            // both stay subscribed.
            ItemMap[item.TipType] = item;
            item.Init();
        }

        for (int i = 0; i < DescPanelList.Length; ++i) {
            var descPanel = DescPanelList[i];
            DescPanelMap[descPanel.TipType] = descPanel;
            descPanel.Init();
            descPanel.gameObject.SetActive(false);
        }
    }

    public void SelectRandomItem() {
        var count = ItemList.Length;
        // Random.Range with int bounds excludes the maximum, giving an index from 0 to count - 1,
        // so ItemList needs at least one entry.
        var index = Random.Range(0, count);
        var tipType = ItemList[index].TipType;

        OnItemClicked(tipType);
    }

    void OnItemClicked(GrowthTipType tipType) {
        Debug.Log("OnItemClicked : " + tipType.ToString());

        GrowthTipItem item = null;
        if (ItemMap.TryGetValue(tipType, out item)) {
            if (selectedItem != null) {
                selectedItem.ClearFocusImage();
            }
            selectedItem = item;
            selectedItem.ShowFocusImage();
        }

        GrowthTipDescPanel descPanel = null;
        if (DescPanelMap.TryGetValue(tipType, out descPanel)) {
            if (selectedDescPanel != null) {
                selectedDescPanel.gameObject.SetActive(false);
            }
            selectedDescPanel = descPanel;
            selectedDescPanel.gameObject.SetActive(true);
        }
    }
}
