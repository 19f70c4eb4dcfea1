/*
 * Manages which candidate icons are selected in a scrolling list of UiIconSelectionRow rows.
 * SetCandidates sets the icon type and cuts the candidates into row data. Row click handlers then
 * call CanSelectMore, IsSelected, OnIconSelected and OnIconDeselected, which read and change
 * SelectedData's lists and raise the selection callbacks. Every method except SetCandidates reads
 * SelectedData without creating it, so SetCandidates must run first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UiIconSelectionController : MonoBehaviour
{
    public UiIconSelectedData SelectedData { get; private set; }
    public AdvenceListContent IconCandidates;

    /// <summary>
    /// Optional extra test run by the row click handlers before a selection. Null lets every
    /// candidate through.
    /// </summary>
    public System.Func<UiIconSelectionController, StandardIconHandler, bool> ValidateCheckFunctor;

    public System.Action<StandardIconHandler> OnSelectedCallback;
    public System.Action<StandardIconHandler> OnDeselectedCallback;

    public bool IgnoreLongTouch = false;

    public int MaxSelectionCount = 1;
    /// <summary>
    /// When MaxSelectionCount is 1 and this is true, picking another icon replaces the current
    /// selection instead of being refused.
    /// </summary>
    public bool ChangeSelectedIconBySelectOtherWhenMaxIsOne = true;

    /// <summary>
    /// Uses a UiIconSelectedData on this object or a child if there is one, and adds one to this
    /// object only when none exists.
    /// </summary>
    private void CheckSelectedDataNotNull()
    {
        if (SelectedData == null)
        {
            SelectedData = gameObject.GetComponentInChildren<UiIconSelectedData>();
        }
        if (SelectedData == null)
        {
            SelectedData = gameObject.AddComponent<UiIconSelectedData>();
        }
    }

    public void SetCandidates(List<HeroData> heroList)
    {
        CheckSelectedDataNotNull();
        SelectedData.IconType = HandlerType.Hero;

        // Works on a copy because each row Data removes its entries from the list it is given. The
        // caller's list is left unchanged, and the loop ends once the copy is empty.
        var restList = new List<HeroData>(heroList);
        var itemDataList = new List<object>();
        while (restList.Count > 0)
        {
            var rowData = new UiIconSelectionRow.Data(this, restList);
            itemDataList.Add(rowData);
        }

        IconCandidates.SetData(itemDataList);
    }

    public void SetCandidates(List<ItemInstance> itemList)
    {
        CheckSelectedDataNotNull();
        // Item candidates are always typed Equipment, which also decides which list the selection
        // methods use.
        SelectedData.IconType = HandlerType.Equipment;

        var restList = new List<ItemInstance>(itemList);
        var itemDataList = new List<object>();
        while (restList.Count > 0)
        {
            var rowData = new UiIconSelectionRow.Data(this, restList);
            itemDataList.Add(rowData);
        }

        IconCandidates.SetData(itemDataList);
    }

    /// <summary>
    /// In single-swap mode this always returns true, because OnIconSelected drops the old pick
    /// first. Otherwise, with a limit of 3 and 3 picks already made, it returns false.
    /// </summary>
    public bool CanSelectMore()
    {
        if (MaxSelectionCount == 1 && ChangeSelectedIconBySelectOtherWhenMaxIsOne)
        {
            return true;
        }

        if (SelectedData.IconType == HandlerType.Hero)
        {
            return SelectedData.SelectedHeroList.Count < MaxSelectionCount;
        }
        else
        {
            return SelectedData.SelectedItemList.Count < MaxSelectionCount;
        }
    }

    /// <summary>
    /// Matches by the data behind the icon, not the icon itself, so a reused row icon shows the
    /// right check.
    /// </summary>
    public bool IsSelected(StandardIconHandler icon)
    {
        if (SelectedData.IconType == HandlerType.Hero)
        {
            return SelectedData.SelectedHeroList.Contains(icon.HeroIconControl.TargetHeroData);
        }
        else
        {
            return SelectedData.SelectedItemList.Contains(icon.TargetItemData);
        }
    }

    public void OnIconSelected(StandardIconHandler icon)
    {
        if (SelectedData.IconType == HandlerType.Hero)
        {
            // Empties the list and unchecks the old icon before adding the new one, so the list
            // never holds two entries in this mode.
            if (MaxSelectionCount == 1 && ChangeSelectedIconBySelectOtherWhenMaxIsOne)
            {
                if (SelectedData.SelectedHeroList.Count == 1)
                {
                    var lastSelectedHero = SelectedData.SelectedHeroList[0];
                    SelectedData.SelectedHeroList.Clear();
                    // Any stops at the first row holding the old pick. If no row shows it, only
                    // the list entry goes. The cast assumes every list item is a
                    // UiIconSelectionRow.
                    this.IconCandidates.getItemList().Any(listItem =>
                    {
                        var row = listItem as UiIconSelectionRow;
                        var icon2 = row.Icons.FirstOrDefault(rowIcon => rowIcon.HeroIconControl.TargetHeroData == lastSelectedHero);
                        if (icon2 != null)
                        {
                            icon2.CheckControl.SetChecked(false);
                            return true;
                        }
                        return false;
                    });
                }
            }
            SelectedData.SelectedHeroList.Add(icon.HeroIconControl.TargetHeroData);

            if (OnSelectedCallback != null)
            {
                OnSelectedCallback(icon);
            }
        }
        else
        {
            if (MaxSelectionCount == 1 && ChangeSelectedIconBySelectOtherWhenMaxIsOne)
            {
                if (SelectedData.SelectedItemList.Count == 1)
                {
                    var lastSelectedItem = SelectedData.SelectedItemList[0];
                    SelectedData.SelectedItemList.Clear();
                    this.IconCandidates.getItemList().Any(listItem =>
                    {
                        var row = listItem as UiIconSelectionRow;
                        var icon2 = row.Icons.FirstOrDefault(rowIcon => rowIcon.TargetItemData == lastSelectedItem);
                        if (icon2 != null)
                        {
                            icon2.CheckControl.SetChecked(false);
                            return true;
                        }
                        return false;
                    });
                }
            }
            SelectedData.SelectedItemList.Add(icon.TargetItemData);

            if (OnSelectedCallback != null)
            {
                OnSelectedCallback(icon);
            }
        }
    }

    /// <summary>
    /// The callback fires only if the data was really in the list, so deselecting an unselected
    /// icon raises nothing.
    /// </summary>
    public void OnIconDeselected(StandardIconHandler icon)
    {
        if (SelectedData.IconType == HandlerType.Hero)
        {
            if (SelectedData.SelectedHeroList.Remove(icon.HeroIconControl.TargetHeroData))
            {
                if (OnDeselectedCallback != null)
                {
                    OnDeselectedCallback(icon);
                }
            }
        }
        else
        {
            if (SelectedData.SelectedItemList.Remove(icon.TargetItemData))
            {
                if (OnDeselectedCallback != null)
                {
                    OnDeselectedCallback(icon);
                }
            }
        }
    }

    public int CurrentSelectedCount
    {
        // Counts only non-null entries of the list for the current type.
        get { return SelectedData.GetSelectedIconCount(); }
    }

    public ItemInstance LastSelectedItem
    {
        get { return CurrentSelectedCount == 0 ? null : SelectedData.SelectedItemList[this.CurrentSelectedCount - 1]; }
    }

    /// <summary>
    /// Copies the list for this controller's type into destination and then raises the
    /// destination's SetDataCallback.
    /// </summary>
    public void CopyData(UiIconSelectedData destination)
    {
        if (SelectedData.IconType == HandlerType.Hero)
        {
            destination.SelectedHeroList.Clear();
            destination.SelectedHeroList.AddRange(this.SelectedData.SelectedHeroList);
        }
        else
        {
            destination.SelectedItemList.Clear();
            destination.SelectedItemList.AddRange(this.SelectedData.SelectedItemList);
        }
        if (destination.SetDataCallback != null)
        {
            destination.SetDataCallback();
        }
    }

    public HandlerType IconType
    {
        get
        {
            return SelectedData.IconType;
        }
    }
}
