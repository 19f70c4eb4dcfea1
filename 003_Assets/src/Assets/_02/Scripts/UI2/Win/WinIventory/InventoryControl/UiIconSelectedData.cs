/*
 * Holds the heroes or items currently selected in an icon list. IconType decides which of the two
 * lists most methods read or write. The selection controller keeps one of these and edits its
 * lists directly, and other screens can copy a selection in. SetDataCallback tells listeners when
 * a copy lands, but only after SetDataFromIcons or the controller's CopyData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UiIconSelectedData : MonoBehaviour
{
    public HandlerType IconType;
    public System.Action SetDataCallback;
    public List<HeroData> SelectedHeroList = new List<HeroData>();
    public List<ItemInstance> SelectedItemList = new List<ItemInstance>();

    /// <summary>
    /// Null entries are skipped. Any type other than Hero, Equipment or Consumable counts as 0.
    /// </summary>
    public int GetSelectedIconCount()
    {
        switch (IconType)
        {
            case HandlerType.Hero:
                return SelectedHeroList.Where(x => x != null).ToArray().Length;
            case HandlerType.Equipment:
            case HandlerType.Consumable:
                return SelectedItemList.Where(x => x != null).ToArray().Length;
        }
        return 0;
    }

    /// <summary>
    /// The source's IconType picks the list to copy, and this object's own IconType stays as it
    /// was. SetDataCallback is not raised.
    /// </summary>
    public void SetDataFromSelectedData(UiIconSelectedData selectedData)
    {
        switch (selectedData.IconType)
        {
            case HandlerType.Hero:
                SelectedHeroList.Clear();
                SelectedHeroList.AddRange(selectedData.SelectedHeroList);
                break;
            case HandlerType.Equipment:
            case HandlerType.Consumable:
                SelectedItemList.Clear();
                SelectedItemList.AddRange(selectedData.SelectedItemList);
                break;
            default:
                throw new System.NotImplementedException();
        }
    }

    /// <summary>
    /// Replaces the list for this object's IconType with the data behind each icon, in icon order,
    /// and then notifies SetDataCallback.
    /// </summary>
    public void SetDataFromIcons(List<StandardIconHandler> selectedIcons)
    {
        switch (IconType)
        {
            case HandlerType.Hero:
                SelectedHeroList.Clear();
                SelectedHeroList.AddRange(
                    selectedIcons.Select(
                        x => x.HeroIconControl.TargetHeroData));
                break;
            case HandlerType.Equipment:
            case HandlerType.Consumable:
                SelectedItemList.Clear();
                SelectedItemList.AddRange(
                    selectedIcons.Select(
                        x => x.TargetItemData));
                break;
            default:
                throw new System.NotImplementedException();
        }

        if (this.SetDataCallback != null)
        {
            this.SetDataCallback();
        }
    }

    /// <summary>
    /// Clears only the list that matches IconType. Use ClearAll to empty both.
    /// </summary>
    public void Clear()
    {
        switch (IconType)
        {
            case HandlerType.Hero:
                SelectedHeroList.Clear();
                break;
            case HandlerType.Equipment:
            case HandlerType.Consumable:
                SelectedItemList.Clear();
                break;
        }
    }

    public void ClearAll()
    {
        SelectedHeroList.Clear();
        SelectedItemList.Clear();
    }
}
