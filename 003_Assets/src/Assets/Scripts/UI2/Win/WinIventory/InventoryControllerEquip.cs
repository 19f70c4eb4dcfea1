/*
 * Builds the equipment inventory grid. It gathers the player's inventory equipment plus any
 * equipment worn by hired heroes that is not already in that list, and shows the item count
 * against capacity. It narrows the list first by category and rarity filter types, then by every
 * predicate attached to the Filter event, sorts it, and cuts it into rows of five for the list
 * view. Display options (status label, blind icon, superior mark, sort target) only reach the
 * icons when CreateListContents runs, so they must be set before it. Icon clicks go to the Clicked
 * event when it has subscribers and otherwise open the equipment detail popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class InventoryControllerEquip : MonoBehaviour, IHasFilter<ItemInstance>
{
    public UILabel InvenSize;
    public UILabel InvenSizeMax;
    public UILabel EmptyLabel;
    public AdvenceListContent ListContents;

    /// <summary>
    /// Read by CreateListContents when sorting; ShowSortTargetPoint can also overwrite it.
    /// </summary>
    private EquipSortingType currentSortingType;
    /// <summary>
    /// Backing field for CurrentFilteringTypes; it stays null until the property is first read.
    /// </summary>
    private List<EquipFilteringType> currentFilteringTypes;
    /// <summary>
    /// Items whose icons show as checked. Each clicked item passed to CreateListContents is
    /// appended, and a call without one empties the list. Every row's Data holds this same
    /// instance, not a copy.
    /// </summary>
    public List<ItemInstance> CheckedItemList = new List<ItemInstance>();
    [HideInInspector]
    public bool IsInventory = false;

    /// <summary>
    /// The three flags and the comparison target only take effect on icons during the next
    /// CreateListContents. Only the blind-icon flag has a method that turns it off again.
    /// </summary>
    bool autoStatusLabel = false;
    bool autoBlindIconByActionTypeStatus = false;
    bool showSuperiorMark = false;
    ItemInstance comparisonTargetItem = null;

    /// <summary>
    /// Passed to every icon's SetSortType; the default matches the attack-based sort.
    /// </summary>
    ParamType sortType = ParamType.SortItemEquipAttackForAll;

    public event InventoryIconContextDelegate<ItemInstance> Clicked;
    /// <summary>
    /// An item is kept only if every subscribed predicate returns true for it; see getFilteredList.
    /// </summary>
    public event Func<ItemInstance, bool> Filter;

    public EquipSortingType GetCurrentSortingType()
    {
        return currentSortingType;
    }
    public void SetCurrentSortingType(EquipSortingType type)
    {
        currentSortingType = type;
    }

    public List<EquipFilteringType> CurrentFilteringTypes
    {
        get
        {
            // A null value, whether never set or set through SetFilteringTypes(null), reads back
            // as a fresh list holding All. FilterEquipList treats that as no filtering.
            if (currentFilteringTypes == null)
            {
                currentFilteringTypes = new List<EquipFilteringType>();
                currentFilteringTypes.Add(EquipFilteringType.All);
            }
            return currentFilteringTypes;
        }
        private set
        {
            currentFilteringTypes = value;
        }
    }

    //Filtering
    public void SetFilteringTypes(List<EquipFilteringType> newFilters)
    {
        CurrentFilteringTypes = newFilters;
    }

    public void SetEmptyLabel(string text)
    {
        EmptyLabel.text = text;
    }

    // Current Icon Information
    public InventoryIconContext<ItemInstance>[] IconDataList { get; private set; }

    public void SetAutoStatusLabel()
    {
        autoStatusLabel = true;
    }

    public void SetAutoBlindIcon()
    {
        autoBlindIconByActionTypeStatus = true;
    }
    public void ClearAutoBlindIcon()
    {
        autoBlindIconByActionTypeStatus = false;
    }

    /// <summary>
    /// The target is stored here and passed to EnableSuperiorMark on every icon when the list is
    /// next built.
    /// </summary>
    public void ShowSuperiorMarkCompareToTargetItem(ItemInstance comparisonTargetItem)
    {
        showSuperiorMark = true;
        this.comparisonTargetItem = comparisonTargetItem;
    }

    /// <summary>
    /// Maps a sort parameter onto the matching sorting type and keeps the parameter for the icons.
    /// Any ParamType other than the six listed updates only sortType, so currentSortingType stays
    /// as it was.
    /// </summary>
    public void ShowSortTargetPoint(ParamType type)
    {
        sortType = type;
        switch(type)
        {
            case ParamType.SortItemEquipAttackForAll:
                currentSortingType = EquipSortingType.AttackValueBased;
                break;
            case ParamType.SortItemEquipDefenceForAll:
                currentSortingType = EquipSortingType.DefenseValueBased;
                break;
            case ParamType.SortItemEquipCriticalForAll:
                currentSortingType = EquipSortingType.CriticalValueBased;
                break;
            case ParamType.SortItemEquipEvasionForAll:
                currentSortingType = EquipSortingType.EvasionValueBased;
                break;
            case ParamType.SortItemEquipHpForAll:
                currentSortingType = EquipSortingType.HpValueBased;
                break;
            case ParamType.SortItemEquipLuckForAll:
                currentSortingType = EquipSortingType.LuckValueBased;
                break;
        }
    }

    // Contents
    public void CreateListContents(InventoryIconContext<ItemInstance> clickedItem = null, bool isInventory = false, bool isAscending = false)
    {
        // clickedItem adds to the checked set, and null clears it. isInventory turns on padding
        // with empty rows up to capacity and decides whether leftover slots show as empty frames.
        IsInventory = isInventory;

        // All Equips in prototype
        var entireEquipmentList = new List<ItemInstance>(GameInstance.Instance.PlayerData.InventoryData.EquipItemList);
        // Empty equipment slots (null) and items already in the inventory list are skipped, so
        // nothing appears twice.
        var equippingEquipmentList = GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.SelectMany(r => r.Equipments).Where(r => r != null && entireEquipmentList.Contains(r) == false);
        // The count is taken before the worn items are appended, so the size label counts only
        // items in the inventory list. Example: 52 items with a capacity of 50 uses the
        // over-capacity format.
        var entireEquipmentCount = entireEquipmentList.Count;

        // Inventory Size - Always contains the equipping equipment
        var maxSize = GameInstance.Instance.PlayerData.AccountData.EquipItemInventorySize;
        entireEquipmentList.AddRange(equippingEquipmentList);

        // fill in the texts
        if (InvenSize != null)
        {
            if (maxSize < entireEquipmentCount)
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeOver_FormatText, entireEquipmentCount);
            }
            else
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeDefault_FormatText, entireEquipmentCount);
            }

            // InvenSizeMax is only guarded by the InvenSize check, so it must be assigned whenever
            // InvenSize is.
            InvenSizeMax.text = maxSize.ToString();
        }

        // Filtering
        entireEquipmentList = FilterEquipList(entireEquipmentList, CurrentFilteringTypes);
        entireEquipmentList = getFilteredList(entireEquipmentList);
        // Sorting
        SortEquipList(entireEquipmentList, currentSortingType, isAscending);

        // Set data in the list
        List<object> dataList = new List<object>();

        // if EmptyLabel is null, it doesn't use anymore now.
        if (EmptyLabel != null)
        {
            if (entireEquipmentList.Count == 0)
            {
                EmptyLabel.gameObject.SetActive(true);
            }
            else
            {
                EmptyLabel.gameObject.SetActive(false);
            }
        }
        // Without a null clickedItem between calls, checks build up across rebuilds.
        if (clickedItem != null)
        {
            CheckedItemList.Add(clickedItem.TargetData);
        }
        else
        {
            CheckedItemList.Clear();
        }

        var iconDataList = new List<InventoryIconContext<ItemInstance>>();
        // Each BuildFrom removes up to five items from the front, so the loop ends when the list
        // is empty. maxSize drops by five per row, and a row is marked temporary when not in
        // inventory mode or when earlier rows have used up capacity. Example: capacity 20 and 7
        // items gives rows built at 20 and 15, leaving 10 for padding.
        while (entireEquipmentList.Count > 0)
        {
            var row = new InventoryRowEquip.Data();
            row.CheckedItemList__READONLY = CheckedItemList;
            row.BuildFrom(entireEquipmentList, !isInventory || maxSize <= 0);
            iconDataList.AddRange(row.IconDataList);
            dataList.Add(row);

            maxSize -= 5;
        }

        // Covers only real items; padding rows added below contribute no contexts.
        this.IconDataList = iconDataList.ToArray();

        // Continuing the example, 10 remaining adds empty rows at 10 and 5, giving four rows (20
        // slots) in total.
        while (maxSize > 0 && isInventory)
        {
            dataList.Add(new InventoryRowEquip.Data());
            maxSize -= 5;
        }

        ListContents.SetData(dataList);
        ListContents.ForEachListItem((listItem) =>
        {
            InventoryRowEquip rowEquip = listItem as InventoryRowEquip;
            for (int i = 0; i < rowEquip.Icons.Count; i++)
            {
                // This handler is added to the icons every time the list is built.
                rowEquip.Icons[i].Clicked += delegate (InventoryIconEquip icon, bool isLongPress)
                {
                    if (this.Clicked != null)
                    {
                        this.Clicked(icon.CurrentIconContext, isLongPress);
                    }
                    else if (icon.IconHandler.TargetItemData != null)
                    {
                        // Opening the detail popup also clears the item's new mark.
                        UiWinPopUpEquipDetail.Create(icon.IconHandler.TargetItemData);
                        icon.IconHandler.EquipmentIconControl.HideNewMark();
                    }
                };

                if (autoStatusLabel)
                {
                    rowEquip.Icons[i].IconHandler.EquipmentIconControl.SetUpdatingStateLabelForEquipment();
                }

                if (autoBlindIconByActionTypeStatus)
                {
                    rowEquip.Icons[i].IconHandler.EquipmentIconControl.SetUpdatingBlindByEquipmentState();
                }

                if (showSuperiorMark)
                {
                    rowEquip.Icons[i].IconHandler.EquipmentIconControl.SuperiorMark.EnableSuperiorMark(comparisonTargetItem);
                }

                // Runs for every icon, whichever flags are set.
                rowEquip.Icons[i].IconHandler.EquipmentIconControl.SetSortType(sortType);
            }
            return true;
        });
    }

    /// <summary>
    /// The invocation list is walked because invoking a multicast Func returns only the last
    /// handler's result. Each predicate is called on its own, and checking stops at the first
    /// false. With no subscribers, every item is kept.
    /// </summary>
    private List<ItemInstance> getFilteredList(List<ItemInstance> targetList)
    {
        var result = new List<ItemInstance>();

        for (int i = 0; i < targetList.Count; i++)
        {
            bool isContain = true;

            if (this.Filter != null)
            {
                var functionList = this.Filter.GetInvocationList();
                for (int j = 0; j < functionList.Length; j++)
                {
                    isContain = (bool)functionList[j].DynamicInvoke(targetList[i]);
                    if (isContain == false)
                        break;
                }
            }

            if (isContain)
                result.Add(targetList[i]);
        }
        return result;
    }

    /// <summary>
    /// Steps through the phases of the chosen sorting type. The comparer returns 1 when a's value
    /// is smaller, so larger values come first. Example: a with 10 and b with 12 returns 1, putting
    /// b ahead. Items tied in every phase are ordered by ascending InstanceID, so the order is
    /// fixed.
    /// </summary>
    private void SortEquipList(List<ItemInstance> allEquips, EquipSortingType sortingMethod, bool isAscending = false)
    {
        List<EquipSortingType> sortingMethodList = sortingMethod.SortingMethodPhases();
        allEquips.Sort((ItemInstance a, ItemInstance b) =>
        {
            for (int i = 0; i < sortingMethodList.Count; i++)
            {
                EquipSortingType type = sortingMethodList[i];
                float targetValue = type.GetValue(a, isAscending);
                float compareValue = type.GetValue(b, isAscending);

                if (targetValue < compareValue)
                    return 1;
                else if (targetValue > compareValue)
                    return -1;
            }

            return a.InstanceID.CompareTo(b.InstanceID);
        });
    }

    /// <summary>
    /// Categories combine with OR, grades combine with OR, and the two groups combine with AND.
    /// Example: [Weapon, Armor, Grade3] keeps weapons and armor of rarity R3. If no category type
    /// is present, every item goes on to the grade stage; if no grade type is present, the category
    /// result is returned. All or an empty list returns the input unchanged.
    /// </summary>
    private List<ItemInstance> FilterEquipList(List<ItemInstance> equipList, List<EquipFilteringType> CurrentFilteringType)
    {
        var groupsGatheredResult = new List<ItemInstance>();
        var GradeResult = new List<ItemInstance>();
        if (CurrentFilteringType.Contains(EquipFilteringType.All))
            return equipList;
        if (CurrentFilteringType.Count == 0)
            return equipList;

        bool isGroupLoad = false;

        for (int i = 0; i < CurrentFilteringType.Count; i++)
        {
            switch (CurrentFilteringType[i])
            {
                case EquipFilteringType.Armor:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Armor));
                    isGroupLoad = true;
                    break;
                case EquipFilteringType.Weapon:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Weapon));
                    isGroupLoad = true;
                    break;
                case EquipFilteringType.Accessory:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Accessory));
                    isGroupLoad = true;
                    break;
                case EquipFilteringType.AtkRune:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Rune_Attack));
                    isGroupLoad = true;
                    break;
                case EquipFilteringType.DefRune:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Rune_Defence));
                    isGroupLoad = true;
                    break;
                case EquipFilteringType.HpRune:
                    groupsGatheredResult.AddRange(equipList.FindAll(x => x.BaseSpec.ItemSubCategory == ItemSubCategory.Rune_HP));
                    isGroupLoad = true;
                    break;
            }
        }
        if(!isGroupLoad)
            groupsGatheredResult = equipList;

        bool isGradeLoad = false;

        for (int i = 0; i < CurrentFilteringType.Count; i++)
        {
            switch (CurrentFilteringType[i])
            {
                case EquipFilteringType.Grade1:
                    GradeResult.AddRange(groupsGatheredResult.FindAll(x => x.BaseSpec.Rarity == Rarity.R1));
                    isGradeLoad = true;
                    break;
                case EquipFilteringType.Grade2:
                    GradeResult.AddRange(groupsGatheredResult.FindAll(x => x.BaseSpec.Rarity == Rarity.R2));
                    isGradeLoad = true;
                    break;
                case EquipFilteringType.Grade3:
                    GradeResult.AddRange(groupsGatheredResult.FindAll(x => x.BaseSpec.Rarity == Rarity.R3));
                    isGradeLoad = true;
                    break;
                case EquipFilteringType.Grade4:
                    GradeResult.AddRange(groupsGatheredResult.FindAll(x => x.BaseSpec.Rarity == Rarity.R4));
                    isGradeLoad = true;
                    break;
                case EquipFilteringType.Grade5:
                    GradeResult.AddRange(groupsGatheredResult.FindAll(x => x.BaseSpec.Rarity == Rarity.R5));
                    isGradeLoad = true;
                    break;
            }
        }
        if(!isGradeLoad)
            return groupsGatheredResult;

        return GradeResult;
    }
    /// <summary>
    /// Empties both the checked set and the list view's data.
    /// </summary>
    public void Clear()
    {
        CheckedItemList.Clear();
        ListContents.SetData(null);
    }

    #region EVENTS
    /// <summary>
    /// Stops with a notice if equipment capacity is already at its maximum. Otherwise it asks for
    /// gem confirmation and, on confirm, checks the gem balance again. It then requests the
    /// extension from the server, and only in that success callback pays the gems locally, grows
    /// local capacity and rebuilds the list. The rebuild uses inventory mode with no clicked item,
    /// so checks are cleared.
    /// </summary>
    public void OnClickedExtendInventorySize()
    {
        var type = InventoryType.Equipment;
        if (GameInstance.Instance.PlayerData.InventoryData.IsSizeMax(type))
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_InventorySizeIsAlreadyMaxMsg);
            return;
        }

        int useGemCost = 65;

       
        string desc = string.Format( ConstString.UI_InventoryExtendConfirmEquipment, 5);
        UiWinSimpleConfirmUseGem.Create(useGemCost,
            desc,
        () =>
        {
            if (AccountProcedure.CanPay(CostType.Gem, useGemCost) == false)
            {
                UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
                return;
            }
            GameInstance.Instance.Network.Inventory.Extend(type, () =>
            {
                AccountProcedure.Pay(CostType.Gem, useGemCost);
                GameInstance.Instance.PlayerData.InventoryData.ExtendInventory(type);
                CreateListContents(null, true);
            });
        }, null);

    }
    #endregion
    #region EVENTS_UNUSED
    public void CleanClickedEvent()
    {
        Clicked -= Clicked; ;
    }
    #endregion
}
