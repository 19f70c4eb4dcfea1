/*
 * Builds the rows of a scrollable hero list from the player's hired heroes or a given list. It
 * applies, in order, class and grade filters, any predicates subscribed to Filter, a multi-key
 * sort and an optional one-hero-per-face reduction. The surviving heroes are packed into
 * InventoryRowHero.Data rows and, in inventory mode, padded with empty rows up to the hero
 * inventory capacity. The rows go to ListContents, and each row's icons are then wired to click
 * handlers and display options. The Set and Show calls only store flags, so they must come before
 * CreateListContents to take effect.
 */
using System;
using System.Collections.Generic;
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using UnityEngine;

public class InventoryControllerHero : MonoBehaviour, Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers.IHasFilter<HeroData>
{
    public AdvenceListContent ListContents;

    /// <summary>
    /// Same object as the sorted hero list; the row loop runs until its Count reaches zero.
    /// </summary>
    private List<HeroData> filteredHeroList;

    public UILabel InvenSize;
    public UILabel InvenSizeMax;
    public List<HeroData> CheckedHeroList = new List<HeroData>();
    public event Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContextDelegate<HeroData> Clicked;
    /// <summary>
    /// Each subscriber is a separate veto: getFilteredList keeps a hero only when every subscriber
    /// returns true.
    /// </summary>
    public event Func<HeroData, bool> Filter; // IHasFilter implementation

    public Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData>[] IconDataList { get; private set; }

    private HeroSortingType currentSortingType;

    public HeroSortingType GetCurrentSortingType()
    {
        return this.currentSortingType;
    }

    public void SetCurrentSortingType(HeroSortingType type)
    {
        currentSortingType = type;
    }

    private List<HeroFilteringType> currentFilteringTypes;

    public List<HeroFilteringType> CurrentFilteringTypes
    {
        get
        {
            // Defaults lazily to a single All entry, which FilterHeroList treats as no filtering;
            // assigning null through SetFilteringTypes brings this default back on the next read.
            if (currentFilteringTypes == null)
            {
                currentFilteringTypes = new List<HeroFilteringType>();
                currentFilteringTypes.Add(HeroFilteringType.All);
            }

            return currentFilteringTypes;
        }
        private set { currentFilteringTypes = value; }
    }


    [HideInInspector]
    public bool IsInventory = false;

    private bool autoStatusLabel = false;

    private bool autoBlindIconByActionTypeStatus = false;

    private bool showForMascot = false;

    private HeroGrade honorArenaSeasonGrade = HeroGrade.Max;

    /// <summary>
    /// Stays Max until ShowSortTargetPoint is called, and is forwarded to each icon's SetSortType.
    /// </summary>
    private ParamType sortType = ParamType.Max;

    private bool sortActionTypeFirst = false;

    public void SetFilteringTypes(List<HeroFilteringType> newFilters)
    {
        CurrentFilteringTypes = newFilters;
    }

    public void SetAutoStatusLabel()
    {
        autoStatusLabel = true;
    }

    public void SetAutoBlindIcon()
    {
        autoBlindIconByActionTypeStatus = true;
    }

    public void SetHonorArenaSeasonGrade(HeroGrade grade)
    {
        this.honorArenaSeasonGrade = grade;
    }

    public void ShowForMascot()
    {
        showForMascot = true;
    }

    public void ShowSortTargetPoint(ParamType type)
    {
        sortType = type;
        // Maps the stat to the sorting type of the same name. A ParamType outside these cases is
        // still stored in sortType but leaves currentSortingType unchanged.
        switch (type)
        {
            case ParamType.PAR:
                currentSortingType = HeroSortingType.PAR;
                break;
            case ParamType.MAR:
                currentSortingType = HeroSortingType.MAR;
                break;
            case ParamType.Attack:
                currentSortingType = HeroSortingType.Attack;
                break;
            case ParamType.Magic:
                currentSortingType = HeroSortingType.Magic;
                break;
            case ParamType.HP:
                currentSortingType = HeroSortingType.HP;
                break;
            case ParamType.Critical:
                currentSortingType = HeroSortingType.Critical;
                break;
            case ParamType.Hit:
                currentSortingType = HeroSortingType.Hit;
                break;
            case ParamType.Evasion:
                currentSortingType = HeroSortingType.Evasion;
                break;
            case ParamType.Armor:
                currentSortingType = HeroSortingType.Armor;
                break;
            case ParamType.Resist:
                currentSortingType = HeroSortingType.Resist;
                break;
        }
    }

    public void SetSortActionTypeFirst()
    {
        sortActionTypeFirst = true;
    }

    public void CreateListContents(List<HeroData> alreadyCheckedHeroList = null, bool isInventory = false, bool isAscending = false)
    {
        // Copies the hired list, so the in-place sort below cannot reorder the hero manager's own
        // collection, which FilterHeroList may return as is.
        var allHiredHeros = new List<HeroData>(GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes);
        CreateListContents(allHiredHeros, alreadyCheckedHeroList, isInventory, isAscending);
    }

    public void CreateListContentsForTutorial(HeroData tutoHero)
    {
        var tutoHeros = new List<HeroData>();
        tutoHeros.Add(tutoHero);
        CreateListContents(tutoHeros, null, false, false);
    }

    public void CreateListContents(List<HeroData> heroes, List<HeroData> alreadyCheckedHeroList, bool isInventory, bool isAscending)
    {
        var rows = new List<object>();
        var iconHeroDataList = new List<Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData>>();

        IsInventory = isInventory;

        var invenSizeMax = GameInstance.Instance.PlayerData.AccountData.HeroInventorySize;
        var invenSize = heroes.Count;
        if (InvenSize != null)
        {
            // Uses the over-size format when the unfiltered count exceeds capacity, for example 32
            // heroes with room for 30.
            if (invenSizeMax < invenSize)
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeOver_FormatText, invenSize);
            }
            else
            {
                InvenSize.text = string.Format(ConstString.UI_InventorySizeDefault_FormatText, invenSize);
            }
            InvenSizeMax.text = invenSizeMax.ToString();
        }

        // The order matters: the face reduction runs after the sort, so it keeps the top-sorted
        // hero of each face.
        heroes = FilterHeroList(heroes, CurrentFilteringTypes);
#region : INtF-321000: INtF 과 LobbyScene 애매하게 분리되어 있는 로직을 조정하기 위한 코드
        heroes = getFilteredList(heroes);
#endregion
        CheckedHeroList = alreadyCheckedHeroList;

        SortHeroList(heroes, currentSortingType,false, sortActionTypeFirst);
        if (showForMascot)
        {
            heroes = SortUniqueFaceForMascot(heroes);
        }

        filteredHeroList = heroes;
        // The loop ends only once BuildFrom has taken heroes out of filteredHeroList, since
        // nothing else here changes its Count. Each row counts as five slots against invenSizeMax.
        while (filteredHeroList.Count > 0)
        {
            //INtF-49
            InventoryRowHero.Data data = new InventoryRowHero.Data();

            // True outside inventory mode, or once the rows built so far have used up the capacity
            // count.
            data.BuildFrom(filteredHeroList, (isInventory == false || invenSizeMax <= 0));
            iconHeroDataList.AddRange(data.IconHeroDataList);
            rows.Add(data);
            
            invenSizeMax -= 5;
        }
        IconDataList = iconHeroDataList.ToArray();

        // Pads up to capacity. If the built rows have brought invenSizeMax to 10, this adds two
        // empty rows (10 to 5 to 0). When heroes exceed capacity the count is already negative and
        // nothing is added.
        while (invenSizeMax > 0 && isInventory)
        {
            rows.Add(new InventoryRowHero.Data());
            invenSizeMax -= 5;
        }

        ListContents.SetData(rows);
        ListContents.ForEachListItem(listItem =>
        {
            // INtF-213
            InventoryRowHero row = listItem as InventoryRowHero;
            for (var i = 0; i < row.Icons.Count; ++i)
            {
                // Clicked is checked at click time. With no subscriber, a click opens the hero
                // management window for the icon's hero and clears its new mark, both on screen
                // and in local storage.
                row.Icons[i].Clicked += (icon, isLongPress) =>
                {
                    if (Clicked != null)
                    {
                        Clicked(icon.CurrentIconContext, isLongPress);
                    }
                    else if (icon.IconHandler.HeroIconControl.TargetHeroData != null)
                    {
                        Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.IconHandler.HeroIconControl.TargetHeroData);
                        icon.IconHandler.HeroIconControl.HideNewMark();
                        GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Remove(icon.IconHandler.HeroIconControl.TargetHeroData.InstanceID);
                    }
                };

                row.Icons[i].IconHandler.HeroStateLabelControl.SetLimitedGradeStatusOfHonorArena(honorArenaSeasonGrade);

                if (autoStatusLabel == true)
                {
                    row.Icons[i].IconHandler.HeroStateLabelControl.SetUpdatingStateLabelForHero();
                }

                if (autoBlindIconByActionTypeStatus == true)
                {
                    row.Icons[i].IconHandler.HeroStateLabelControl.SetUpdatingBlindByHeroState();
                }

                if (showForMascot == true)
                {
                    row.Icons[i].IconHandler.HeroIconControl.ShowForMascot();
                }

                row.Icons[i].IconHandler.HeroIconControl.SetSortType(sortType);
                
                // Matches by InstanceID rather than by reference, so separate HeroData objects for
                // the same hero are still marked. Checked icons also lose the active button color.
                if (alreadyCheckedHeroList != null && row.Icons[i].CurrentIconContext != null
                    && alreadyCheckedHeroList.Exists(x => x.InstanceID == row.Icons[i].CurrentIconContext.TargetData.InstanceID))
                {
                    row.Icons[i].CurrentIconContext.IsChecked = true;
                    row.Icons[i].CurrentIconContext.IsButtonColorActive = false;
                }
            }

            return true;
        });
    }

    /// <summary>
    /// Fires the same Clicked path as a real tap, but with no subscriber it does nothing instead of
    /// opening the management window.
    /// </summary>
    public void InvokeClickedHandlerForTutorial(InventoryIconHero icon, bool isLongPress)
    {
        if (Clicked != null)
        {
            Clicked(icon.CurrentIconContext, isLongPress);
        }
    }

    public void Clear()
    {
        // Only the view is emptied; IconDataList and filteredHeroList keep their last values.
        ListContents.SetData(null);
    }

    /// <summary>
    /// Builds a new list. Subscribers run through DynamicInvoke in subscription order, and the
    /// first false stops the loop, so later predicates are skipped for that hero. With no
    /// subscribers, every hero is kept.
    /// </summary>
    private List<HeroData> getFilteredList(List<HeroData> targetList)
    {
        var result = new List<HeroData>();
        for (int i = 0; i < targetList.Count; i++)
        {
            var isIncluded = true;
            if (Filter != null)
            {
                var invocationList = Filter.GetInvocationList();
                foreach (var item in invocationList)
                {
                    isIncluded = (bool)item.DynamicInvoke(targetList[i]);
                    if (!isIncluded) break;
                }
            }

            if (isIncluded)
            {
                result.Add(targetList[i]);
            }
        }

        return result;
    }

    /// <summary>
    /// For each phase from SortingMethodPhases, the larger value sorts first (aValue &lt; bValue
    /// returns 1). If every phase ties, aName holds b's localized name and bName holds a's, so
    /// bName.CompareTo(aName) orders names from A to Z. List.Sort is not stable, so full ties may
    /// come out in any order.
    /// </summary>
    private void SortHeroList(List<HeroData> allHeros, HeroSortingType sortingMethod, bool isAscending, bool actionTypeFirst)
    {
        var sortingMethodList = sortingMethod.SortingMethodPhases(actionTypeFirst);
        allHeros.Sort((a, b) =>
        {
            for (int i = 0; i < sortingMethodList.Count; i++)
            {
                var type = sortingMethodList[i];
                float aValue = type.GetValue(a, isAscending);
                float bValue = type.GetValue(b, isAscending);

                if (aValue < bValue)
                    return 1;
                if (aValue > bValue)
                    return -1;
            }

            string aName = GameInstance.Instance.HeroNameLangSpec.FindByName(b.HeroSpec.UiNameId);
            string bName = GameInstance.Instance.HeroNameLangSpec.FindByName(a.HeroSpec.UiNameId);

            return bName.CompareTo(aName);
        });
    }

    /// <summary>
    /// Class types form a union, and grade types then form a union within that set: [Archer,
    /// Magician, Grade5] keeps SuperS archers and magicians. With no class type listed, every hero
    /// reaches the grade step; with no grade type, the class result is returned. A type listed
    /// twice adds its heroes twice. All, or an empty list, returns the input object itself.
    /// </summary>
    private List<HeroData> FilterHeroList(List<HeroData> heroList, List<HeroFilteringType> CurrentFilteringType)
    {
        List<HeroData> orgFilteredHero = new List<HeroData>();
        List<HeroData> result = new List<HeroData>();

        if (CurrentFilteringType.Contains(HeroFilteringType.All))  // HeroFilteringType.All일 때
        {
            return heroList;
        }

        if (CurrentFilteringType.Count == 0)
        {
            return heroList;
        }
        
        bool org_isChanged = false;
        for (int i = 0; i < CurrentFilteringType.Count; i++)
        {
            switch (CurrentFilteringType[i])
            {
                // Some filter names map to differently named classes: Dealer to Warrior, Supporter
                // to Healer, Tanker to Knight.
                case HeroFilteringType.Archer:
                    orgFilteredHero.AddRange(heroList.FindAll(x => x.HeroSpec.HeroClassType == ClassType.Archer));
                    org_isChanged = true;
                    break;

                case HeroFilteringType.Dealer:
                    orgFilteredHero.AddRange(heroList.FindAll(x => x.HeroSpec.HeroClassType == ClassType.Warrior));
                    org_isChanged = true;
                    break;

                case HeroFilteringType.Magician:
                    orgFilteredHero.AddRange(heroList.FindAll(x => x.HeroSpec.HeroClassType == ClassType.Magician));
                    org_isChanged = true;
                    break;

                case HeroFilteringType.Supporter:
                    orgFilteredHero.AddRange(heroList.FindAll(x => x.HeroSpec.HeroClassType == ClassType.Healer));
                    org_isChanged = true;
                    break;

                case HeroFilteringType.Tanker:
                    orgFilteredHero.AddRange(heroList.FindAll(x => x.HeroSpec.HeroClassType == ClassType.Knight));
                    org_isChanged = true;
                    break;
            }
        }

        if (org_isChanged == false)
        {
            orgFilteredHero = heroList;
        }

        bool isChanged = false;
        for (int i = 0; i < CurrentFilteringType.Count; i++)
        {
            switch (CurrentFilteringType[i])
            {
                // Grade1 to Grade5 map to NormalC, NormalB, NormalA, NormalS and SuperS.
                case HeroFilteringType.Grade1:
                    result.AddRange(orgFilteredHero.FindAll(x => x.HeroSpec.Grade == HeroGrade.NormalC));
                    isChanged = true;
                    break;

                case HeroFilteringType.Grade2:
                    result.AddRange(orgFilteredHero.FindAll(x => x.HeroSpec.Grade == HeroGrade.NormalB));
                    isChanged = true;
                    break;

                case HeroFilteringType.Grade3:
                    result.AddRange(orgFilteredHero.FindAll(x => x.HeroSpec.Grade == HeroGrade.NormalA));
                    isChanged = true;
                    break;

                case HeroFilteringType.Grade4:
                    result.AddRange(orgFilteredHero.FindAll(x => x.HeroSpec.Grade == HeroGrade.NormalS));
                    isChanged = true;
                    break;

                case HeroFilteringType.Grade5:
                    result.AddRange(orgFilteredHero.FindAll(x => x.HeroSpec.Grade == HeroGrade.SuperS));
                    isChanged = true;
                    break;

            }
        }
        
        if (isChanged == false)
        {
            return orgFilteredHero;
        }
        return result;
    }

    /// <summary>
    /// Stops early at maximum size. Otherwise it asks for confirmation and rechecks the gem balance
    /// on confirm. Only in the server callback are gems deducted locally, the local inventory
    /// enlarged and the list rebuilt from all hired heroes in inventory mode. That rebuild passes
    /// no checked list, so earlier check marks are dropped.
    /// </summary>
    public void OnClickedExtendInventorySize()
    {
        var inventoryType = InventoryType.Hero;
        if (GameInstance.Instance.PlayerData.InventoryData.IsSizeMax(inventoryType))
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_InventorySizeIsAlreadyMaxMsg);
            return;
        }

        int useGemCost = 65;

        string description = string.Format(ConstString.UI_InventoryExtendConfirmHero, 5);
        UiWinSimpleConfirmUseGem.Create(useGemCost,
                                        description,
                                        () =>
                                        {
                                            if (AccountProcedure.CanPay(CostType.Gem, useGemCost) == false)
                                            {
                                                UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
                                                return;
                                            }

                                            GameInstance.Instance.Network.Inventory.Extend(inventoryType, () =>
                                            {
                                                AccountProcedure.Pay(CostType.Gem, useGemCost);
                                                GameInstance.Instance.PlayerData.InventoryData.ExtendInventory(inventoryType);
                                                CreateListContents(null, true);
                                            });
                                        },
                                        null);
    }

    /// <summary>
    /// Walks the already sorted list and keeps the first hero per FaceIconName, so the order is
    /// preserved and later heroes with the same face are dropped.
    /// </summary>
    private List<HeroData> SortUniqueFaceForMascot(List<HeroData> heroes)
    {
        List<HeroData> result = new List<HeroData>();
        foreach (var hero in heroes)
        {
            if (result.FirstOrDefault(x => x.HeroSpec.FaceIconName == hero.HeroSpec.FaceIconName) == null)
            {
                result.Add(hero);
            }
        }

        return result;
    }
}
