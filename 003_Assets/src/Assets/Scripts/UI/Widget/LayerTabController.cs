/*
 * Holds a fixed list of tabs, shows the first tabCount of them and marks one as selected by index.
 * A click comes in through LayerTab, selects that tab, and then calls the handler the window set.
 * The close button calls its own handler. Group1 and Group2 switch only when asked to, never
 * because of a selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The tabs on the side of a window; with many tabs they stand in two groups shown one at a time.
public class LayerTabController : MonoBehaviour
{
    public List<LayerTab> TabList = new List<LayerTab>();
    public GameObject Group1;
    public GameObject Group2;

    private Action<LayerTab> tabButtonClickHandler;
    private Action closeButtonClickHandler;

    public int SelectedTabIndex { get; private set; }

    /// <summary>
    /// Call this before any click, so that TabIndex matches the list position. For example, with 5
    /// tabs and tabCount 3, tabs 0 to 2 show and tabs 3 and 4 hide.
    /// </summary>
    public void Initialize(int tabCount, int selectedTabIndex = 0)
    {
        for (int i = 0; i < TabList.Count; i++)
        {
            TabList[i].TabIndex = i;
            TabList[i].gameObject.SetActive(i < tabCount);
        }

        SetSelected(selectedTabIndex);
    }

    public void SetTabNameLabel(int tabIndex, string tabName)
    {
        TabList[tabIndex].TabNameLabel.text = tabName;
    }

    /// <summary>
    /// For an index outside the list, no tab is selected, but the index is still stored.
    /// </summary>
    public void SetSelected(int tabIndex)
    {
        SelectedTabIndex = tabIndex;

        for (int i = 0; i < TabList.Count; i++)
        {
            TabList[i].SetSelected(i == tabIndex);
        }
    }

    public void ShowGroup1()
    {
        Group1.SetActive(true);
        Group2.SetActive(false);
    }

    public void ShowGroup2()
    {
        Group1.SetActive(false);
        Group2.SetActive(true);
    }

    public void SetTabButtonClickHandler(Action<LayerTab> handler)
    {
        tabButtonClickHandler = handler;
    }

    public void SetCloseButtonClickHandler(Action handler)
    {
        closeButtonClickHandler = handler;
    }

    public void OnButtonClicked_Tab(GameObject tabObject)
    {
        // An object that is not in TabList is ignored.
        var tab = TabList.Find(x => x.gameObject == tabObject);
        if (tab == null)
            return;

        // Selection is set before the handler runs, so the handler already sees the new
        // SelectedTabIndex.
        SetSelected(tab.TabIndex);

        if (tabButtonClickHandler != null)
            tabButtonClickHandler(tab);
    }

    public void OnButtonClicked_Close()
    {
        if (closeButtonClickHandler != null)
            closeButtonClickHandler();
    }
}
