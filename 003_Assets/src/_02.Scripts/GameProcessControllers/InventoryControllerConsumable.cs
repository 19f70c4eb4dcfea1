/*
 * Builds the consumable inventory list from the player's misc items. CreateListContents copies
 * those items, shows their count against capacity, narrows them by the category filters and then
 * by every Filter subscriber, and sorts them. It then cuts the result into rows of
 * InventoryRowConsumable.IconCountInRow via InventoryRowConsumable.Data.BuildFrom. In inventory
 * mode, empty rows pad the list up to capacity, and rows past capacity are marked temporary. Icon
 * clicks go to Clicked, or to a detail popup when nothing subscribes. Clear resets subscribers and
 * selection, and the extend action rebuilds the list after a paid capacity increase.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;

public class InventoryControllerConsumable : MonoBehaviour, IHasFilter<ItemInstance>
{
    public AdvenceListContent ListContents;
    public UILabel InvenSize;
    public UILabel InvenSizeMax;

    /// <summary>
    /// Read on every CreateListContents call, so change it before rebuilding the list.
    /// </summary>
    [HideInInspector] public MiscSortingType CurrentSortingType;

    private List<MiscFilteringType> currentFilteringTypes;

    /// <summary>
    /// Never returns null: a missing list, including one set to null through SetFilteringTypes, is
    /// replaced by a single All entry, which disables category filtering.
    /// </summary>
    public List<MiscFilteringType> CurrentFilteringTypes
    {
        get
        {
            if (currentFilteringTypes == null)
            {
                currentFilteringTypes = new List<MiscFilteringType>();
                currentFilteringTypes.Add(MiscFilteringType.All);
            }

            return this.currentFilteringTypes;
        }
        private set { this.currentFilteringTypes = value; }
    }

    /// <summary>
    /// Set by CreateListContents; true enables capacity padding and the temporary marking of rows
    /// beyond capacity.
    /// </summary>
    [HideInInspector]
    public bool IsInventory = false;

    public void SetFilteringTypes(List<MiscFilteringType> newFilters)
    {
        CurrentFilteringTypes = newFilters;
    }

    /// <summary>
    /// The same list instance is handed to every row's Data, so rows see selection changes without
    /// a rebuild.
    /// </summary>
    public List<ItemInstance> CheckedItemList = new List<ItemInstance>();

    /// <summary>
    /// Flat array of every icon context in display order, across all rows, rebuilt on each
    /// CreateListContents; padding rows add nothing to it.
    /// </summary>
    public Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<ItemInstance>[] IconDataList { get; private set; }

    #region Input Handler (filter, sorting, delegates)
    /// <summary>
    /// Combined with AND logic in getFilteredList: an item stays only if every subscriber returns
    /// true.
    /// </summary>
    public event Func<ItemInstance, bool> Filter;
    #endregion
    /// <summary>
    /// When set, replaces the default detail popup for all icons built by CreateListContents.
    /// </summary>
    public event Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContextDelegate<ItemInstance> Clicked;

    /// <summary>
    /// Picks the over-capacity format when the item count exceeds the size, e.g. 12 items in a
    /// size-10 inventory; the max label is written only when InvenSize is assigned.
    /// </summary>
    private void SetInvenSizeText(int invenSize, int itemCount)
    {
        if (InvenSize != null)
        {
            if (invenSize < itemCount)
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeOver_FormatText, itemCount);
            }
            else
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeDefault_FormatText, itemCount);
            }

            InvenSizeMax.text = invenSize.ToString();
        }
    }

    /// <summary>
    /// isAscending is only forwarded to SortMiscList; CheckedItemList and the filters are kept
    /// across calls.
    /// </summary>
    public void CreateListContents(bool isInventory = false, bool isAscending = false)
    {
        IsInventory = isInventory;

        // Copied so that the filtering, sorting and BuildFrom's removal of consumed items never
        // touch the player's stored list.
        List<ItemInstance> allMiscs = new List<ItemInstance>(GameInstance.Instance.PlayerData.InventoryData.MiscItemList);
        int curInvenSize = GameInstance.Instance.PlayerData.AccountData.MiscItemInventorySize;
        // Counted before filtering, so the size label shows all held items, not only the visible
        // ones.
        int curInvenCount = allMiscs.Count;
        SetInvenSizeText(curInvenSize, curInvenCount);

        allMiscs = FilterMiscList(allMiscs, CurrentFilteringTypes);
        allMiscs = getFilteredList(allMiscs);
        SortMiscList(allMiscs, CurrentSortingType, isAscending);

        List<object> contentList = new List<object>();
        List<Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<ItemInstance>> iconDataList_ = new List<Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<ItemInstance>>();
        // BuildFrom removes the items it consumes, so each pass takes up to five and the loop ends
        // when the list is empty.
        while (allMiscs.Count > 0)
        {
            var data = new InventoryRowConsumable.Data();
            data.CheckedItemList__READONLY = CheckedItemList;

            // A row is temporary when not in inventory mode or once capacity is used up. With size
            // 5 and 7 items, the first row sees 5 and is normal; the second sees 0 and is
            // temporary.
            data.BuildFrom(allMiscs, (!isInventory || !(curInvenSize > 0)));
            iconDataList_.AddRange(data.IconDataList);
            contentList.Add(data);

            curInvenSize -= InventoryRowConsumable.IconCountInRow;
        }

        IconDataList = iconDataList_.ToArray();

        // Pads with empty rows until capacity is covered. Size 12 with 7 items: two item rows
        // leave 2, one empty row follows, giving 15 slots.
        while (curInvenSize > 0 && isInventory)
        {
            contentList.Add(new InventoryRowConsumable.Data());
            curInvenSize -= InventoryRowConsumable.IconCountInRow;
        }

        ListContents.SetData(contentList);
        // Handlers are attached after SetData, so they apply to the row objects the list view
        // holds at that moment.
        ListContents.ForEachListItem((listItem) =>
        {
            InventoryRowConsumable row = (listItem as InventoryRowConsumable);
            for (int i = 0; i < row.Icons.Count; i++)
            {
                row.Icons[i].Clicked += (icon,  isLongPress) =>
                {
                    if (Clicked != null)
                    {
                        Clicked(icon.CurrentIconContext, isLongPress);
                    }
                    else
                    {
                        if (icon.IconHandler.TargetItemData != null)
                        {
                            UiWinPopUpConsumableDetail.Create(icon.IconHandler.TargetItemData);
                        }
                    }
                };
            }

            return true;
        });
    }

    /// <summary>
    /// A multicast Func would only return its last subscriber's result, so each delegate is called
    /// separately and the first false ends the check for that item.
    /// </summary>
    private List<ItemInstance> getFilteredList(List<ItemInstance> targetList)
    {
        List<ItemInstance> filteredList = new List<ItemInstance>();
        for (int i = 0; i < targetList.Count; i++)
        {
            bool isMatch = true;
            if (Filter != null)
            {
                foreach (var del in Filter.GetInvocationList())
                {
                    isMatch = (bool)del.DynamicInvoke(targetList[i]);
                    if (isMatch == false)
                    {
                        break;
                    }
                }
            }

            if (isMatch)
            {
                filteredList.Add(targetList[i]);
            }
        }

        return filteredList;
    }

    /// <summary>
    /// The comparer returns 1 when a's value is smaller, so larger values come first in each phase.
    /// How isAscending changes the order depends on GetValue.
    /// </summary>
    private void SortMiscList(List<ItemInstance> allMiscs, MiscSortingType sortingMethod, bool isAscending = false)
    {
        List<MiscSortingType> sortingMethodList = sortingMethod.SortingMethodPhases();

        allMiscs.Sort((a, b) =>
        {
            for (int i = 0; i < sortingMethodList.Count; i++)
            {
                MiscSortingType currentSorting = sortingMethodList[i];

                float valA = currentSorting.GetValue(a, isAscending);
                float valB = currentSorting.GetValue(b, isAscending);

                if (valA < valB)
                {
                    return 1;
                }
                else if (valA > valB)
                {
                    return -1;
                }
            }

            // Ties on every phase fall back to lower UniqueIndex first, then larger StackCount
            // first, then InstanceID ascending, so the order is total. Two stacks of the same item
            // with 3 and 8 put the 8 first.
            if (a.BaseSpec.UniqueIndex > b.BaseSpec.UniqueIndex)
            {
                return 1;
            }
            else if (a.BaseSpec.UniqueIndex < b.BaseSpec.UniqueIndex)
            {
                return -1;
            }
            else
            {
                var stackA = a.StackCount;
                var stackB = b.StackCount;
                if (stackA < stackB)
                {
                    return 1;
                }
                else if (stackA > stackB)
                {
                    return -1;
                }
                else
                {
                    return a.InstanceID.CompareTo(b.InstanceID);
                }
            }
        });
    }

    /// <summary>
    /// Returns the input list itself for All or an empty filter list; otherwise builds a new list
    /// by appending each selected category's matches in filter order.
    /// </summary>
    private List<ItemInstance> FilterMiscList(List<ItemInstance> miscList, List<MiscFilteringType> CurrentFilteringType)
    {
        List<ItemInstance> appliedMiscList = new List<ItemInstance>();

        if (CurrentFilteringType.Contains(MiscFilteringType.All))
        {
            return miscList;
        }
        else if (CurrentFilteringType.Count == 0)
        {
            return miscList;
        }
        else
        {
            for (int i = 0; i < CurrentFilteringType.Count; i++)
            {
                switch (CurrentFilteringType[i])
                {
                    case MiscFilteringType.Consumable:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemCategory == ItemCategory.Consumables && x.BaseSpec.ItemSubCategory != ItemSubCategory.Food));
                        break;

                    case MiscFilteringType.EvolutionPowder:
                        break;

                    case MiscFilteringType.EvolutionStone:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.MiscEvolutionItem));
                        // These subcategories are matched by raw integer value rather than by
                        // named enum members.
                        appliedMiscList.AddRange(miscList.FindAll(x => (int)x.BaseSpec.ItemSubCategory == 161));
                        appliedMiscList.AddRange(miscList.FindAll(x => (int)x.BaseSpec.ItemSubCategory == 162));
                        appliedMiscList.AddRange(miscList.FindAll(x => (int)x.BaseSpec.ItemSubCategory == 163));
                        appliedMiscList.AddRange(miscList.FindAll(x => (int)x.BaseSpec.ItemSubCategory == 164));
                        appliedMiscList.AddRange(miscList.FindAll(x => (int)x.BaseSpec.ItemSubCategory == 165));
                        break;

                    case MiscFilteringType.Food:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Food));
                        break;

                    case MiscFilteringType.Material:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Fodder));
                        break;

                    case MiscFilteringType.ModifyStone:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.MiscModifyStone));
                        break;

                    case MiscFilteringType.ReinforcePowder:
                        appliedMiscList.AddRange(miscList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.MiscReinforcePowder));
                        break;
                }
            }

            return appliedMiscList;
        }
    }

    /// <summary>
    /// Detaches all Filter and Clicked subscribers, so owners must resubscribe before the next
    /// CreateListContents.
    /// </summary>
    public void Clear()
    {
        CheckedItemList.Clear();
        ListContents.SetData(null);

        Filter = null;
        Clicked = null;
    }

    /// <summary>
    /// The capacity check, confirmation, gem check and request run in that order; each later step
    /// runs only inside the callback of the previous one.
    /// </summary>
    public void OnClickedExtendInventorySize()
    {
        InventoryType type = InventoryType.ConsumablesInventory;

        // Check inventory size over
        if (GameInstance.Instance.PlayerData.InventoryData.IsSizeMax(type))
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_InventorySizeIsAlreadyMaxMsg);
            return;
        }

        int useGemCost = 65;
        string extendMessage = string.Format(ConstString.UI_InventoryExtendConfirmMiscItem, 5);

        UiWinSimpleConfirmUseGem.Create(useGemCost, extendMessage,
         () =>
         {
             // Check gem is enough
             if (!AccountProcedure.CanPay(Inn.Network.API.Definitions.Types.CostType.Gem, useGemCost))
             {
                 UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
                 return;
             }

             // Request
             GameInstance.Instance.Network.Inventory.Extend(type, () =>
             {
                 // Success to extend
                 AccountProcedure.Pay(Inn.Network.API.Definitions.Types.CostType.Gem, useGemCost);
                 GameInstance.Instance.PlayerData.InventoryData.ExtendInventory(type);

                 // Rebuilds in inventory mode so the new empty slots appear. Sorting goes back to
                 // the default direction, and the current filters are reused.
                 CreateListContents(true);
             });
         });
    }
}
