/*
 * Lets the player pick heroes for the worker slots to make the reward item of one alchemy row, and
 * shows the cost, the party's mastery and the resulting duration. Create pushes the window, and
 * Init fills the labels, the material icons, the empty slots and the hero list. Taps on the hero
 * list or on the slots go through AddHeroToParty or RemoveHeroFromParty. Each of these redraws the
 * slots and calls UpdateCurrentStatus. Confirm checks the heroes, materials, gold and mastery in
 * that order. ProcessWork then hands an AlchemyLabor to the alchemy data manager, whose callback
 * closes the window and re-initializes the row with the started work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.HeroManagement;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// 연금술사를 고용하여 연금한다: the heroes who make the alchemy item of a row of the alchemy room.
/// The party's alchemy mastery sets how long the work takes (CommonCalculator.CalculateEffectiveDurationByMastery).
/// </summary>
public class UiWinPopUpSelectAlchemyWorker : UiWindow
{
    /// <summary>
    /// Feeds the duration calculation and the rule that a party short on mastery may start only
    /// when it has this many heroes; how many heroes can be picked is capped by
    /// WorkerHolders.Length instead.
    /// </summary>
    private const int MaxWorkerCount = 5;

    public UILabel TitleLabel;
    public StandardIconDefaultHolder TargetItemHolder;
    public StandardIconDefaultHolders MaterialHolders;
    public UILabel DurationLabel;
    public CheckCost NecessaryGold;
    public UILabel TimeReduceLabel;
    public UILabel AlchemyPointLabel;
    /// <summary>
    /// Slot i shows selectedHeroList[i]; the number of slots is the most heroes the list lets you
    /// check.
    /// </summary>
    public StandardIconDefaultHolder[] WorkerHolders;
    public UILabel HeroListTitleLabel;
    public InventoryControllerHero HeroController;
    public UILabel NoCandidatesMessage;
    public UILabel ConfirmButtonText;
    public UILabel CancelButtonText;

    /// <summary>
    /// The row that opened the window; it is re-initialized with the started work.
    /// </summary>
    private UiAlchemyItem listItem;
    private AlchemySpec spec;
    private List<HeroData> selectedHeroList;

    public static UiWinPopUpSelectAlchemyWorker Create(UiAlchemyItem item)
    {
        var win = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_SelectAlchemyWorker) as UiWinPopUpSelectAlchemyWorker;
        win.Init(item);
        win.Show();

        return win;
    }

    private void Init(UiAlchemyItem item)
    {
        listItem = item;
        spec = item.spec;
        // A fresh list on each Init, so the window always opens with no heroes picked.
        selectedHeroList = new List<HeroData>();

        TitleLabel.text = ConstString.UI_SelectAlchemyItemTitle;
        TargetItemHolder.Icon.UpdateFrom(GameInstance.Instance.ItemGenSpec.FindBaseSpec(spec.RewardItemIndex), true);
        TargetItemHolder.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        InitMaterials();

        TimeReduceLabel.text = ConstString.UI_AlchemyTimeReduceInformation;
        HeroListTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
        ConfirmButtonText.text = ConstString.Confirm;
        CancelButtonText.text = ConstString.Cancel;

        foreach (var workerHolder in WorkerHolders)
        {
            workerHolder.IconType = HandlerType.Hero;
            workerHolder.Icon.ClearAndShowBaseBackgroundImage();
            workerHolder.Icon.SetClickHandler(WorkerHolderClickEvent);
        }

        HeroController.ShowSortTargetPoint(ParamType.AlchemyPoint);
        HeroController.SetAutoBlindIcon();
        HeroController.SetAutoStatusLabel();
        // Built with the still-empty selection list.
        HeroController.CreateListContents(selectedHeroList, false, false);
        HeroController.Clicked += OnHeroClicked;

        NoCandidatesMessage.text = HeroController.IconDataList.Length > 0 ? string.Empty : ConstString.UI_Bedroom_NoCandidatesMsg;

        // With no heroes, mastery is 0, so the point label is red unless the spec asks for 0.
        UpdateCurrentStatus();
    }

    // The materials the work takes, each with the count needed.
    private void InitMaterials()
    {
        var icons = MaterialHolders.Icons;
        int shown = 0;
        // Valid materials are packed to the front of the icons and InvalidIndex entries are
        // skipped; e.g. MaterialId [7, Invalid, 9] with three icons shows 7 with Quantity[0] and 9
        // with Quantity[2], and the loop that follows clears the third icon.
        for (int i = 0; i < spec.MaterialId.Count && shown < icons.Count; i++)
        {
            if (spec.MaterialId[i] == ItemGenBaseSpec.InvalidIndex)
            {
                continue;
            }

            icons[shown++].UpdateFrom(GameInstance.Instance.ItemGenSpec.FindBaseSpec(spec.MaterialId[i]), spec.Quantity[i], true);
        }

        for (int i = shown; i < icons.Count; i++)
        {
            icons[i].ClearAndShowBaseBackgroundImage(HandlerType.Consumable);
        }
    }

    private void OnHeroClicked(Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData> icon, bool isLongPress)
    {
        if (isLongPress)
        {
            if (icon.TargetData != null)
            {
                UiWinHeroManagement.Create(icon.TargetData);
            }
            return;
        }

        // Only heroes whose action is DoNothing can be picked or dropped.
        if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
        {
            return;
        }

        // An icon that is neither coloured active nor checked ignores the tap.
        if (!icon.IsButtonColorActive && !icon.IsChecked)
        {
            return;
        }

        if (icon.IsChecked)
        {
            RemoveHeroFromParty(icon.TargetData);
            // These flags are set after RemoveHeroFromParty's status update, so they have the last
            // word on this icon.
            icon.IsChecked = false;
            icon.IsButtonColorActive = true;
        }
        else
        {
            // A full party ignores taps on unchecked heroes.
            if (selectedHeroList.Count == WorkerHolders.Length)
            {
                return;
            }

            AddHeroToParty(icon.TargetData);
            icon.IsChecked = true;
            icon.IsButtonColorActive = false;
        }
    }

    private void AddHeroToParty(HeroData heroData)
    {
        selectedHeroList.Add(heroData);
        RefreshWorkerHolders();
        UpdateCurrentStatus();
    }

    private void RemoveHeroFromParty(HeroData heroData)
    {
        selectedHeroList.Remove(heroData);
        RefreshWorkerHolders();
        UpdateCurrentStatus();
    }

    /// <summary>
    /// Removing a hero shifts the later ones left, e.g. [A, B, C] without B shows A, C and an empty
    /// slot.
    /// </summary>
    private void RefreshWorkerHolders()
    {
        for (int i = 0; i < WorkerHolders.Length; i++)
        {
            if (i < selectedHeroList.Count)
            {
                WorkerHolders[i].Icon.UpdateFrom(selectedHeroList[i]);
            }
            else
            {
                WorkerHolders[i].Icon.ClearAndShowBaseBackgroundImage();
            }
        }
    }

    // A tap on a worker takes the hero out of the party; a long press shows the hero.
    private void WorkerHolderClickEvent(StandardIconHandler icon, bool isLongPress)
    {
        HeroData hero = icon.HeroIconControl.TargetHeroData;
        if (hero == null)
        {
            return;
        }

        if (isLongPress)
        {
            UiWinHeroManagement.Create(hero);
            return;
        }

        // Unchecks the matching list icon, compared by reference, so the list and the slots agree
        // before the hero is removed.
        foreach (var context in HeroController.IconDataList)
        {
            if (context.TargetData == hero)
            {
                context.IsChecked = false;
                context.IsButtonColorActive = true;
            }
        }

        RemoveHeroFromParty(hero);
    }

    private int GetPartyAlchemyMastery()
    {
        // Sums each hero's AlchemyPoint(false) and truncates the total, e.g. 12.5 + 7.8 = 20.3
        // gives 20; no heroes gives 0.
        float mastery = 0f;
        foreach (var hero in selectedHeroList)
        {
            mastery += hero.Parameters.AlchemyPoint(false);
        }
        return (int)mastery;
    }

    private int GetDurationSeconds()
    {
        return CommonCalculator.CalculateEffectiveDurationByMastery(spec.RunningTime, spec.AlchemyPoint, GetPartyAlchemyMastery(), selectedHeroList.Count, MaxWorkerCount);
    }

    private void UpdateCurrentStatus()
    {
        int mastery = GetPartyAlchemyMastery();
        // Mastery equal to the requirement counts as enough.
        bool isMasteryEnough = mastery >= spec.AlchemyPoint;

        NecessaryGold.SetAmount(spec.RequireGold);
        // E.g. "20/30", turned red below because 20 < 30.
        AlchemyPointLabel.text = string.Format("{0}/{1}", mastery, spec.AlchemyPoint);
        if (!isMasteryEnough)
        {
            AlchemyPointLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Red, AlchemyPointLabel.text);
        }

        DurationLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(TimeSpan.FromSeconds(GetDurationSeconds()), isMasteryEnough, selectedHeroList.Count, MaxWorkerCount);

        // ToList hands the helper a new list, so it cannot change selectedHeroList itself.
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(selectedHeroList.ToList(), HeroController, WorkerHolders.Length);
    }

    private bool HasMaterials()
    {
        var inventory = GameInstance.Instance.PlayerData.InventoryData;
        for (int i = 0; i < spec.MaterialId.Count; i++)
        {
            // Every valid material must be held in at least its Quantity; InvalidIndex entries are
            // skipped, and a spec with no materials passes.
            if (spec.MaterialId[i] != ItemGenBaseSpec.InvalidIndex && inventory.GetMiscItemTotalCount(spec.MaterialId[i]) < spec.Quantity[i])
            {
                return false;
            }
        }
        return true;
    }

    public void OnConfirmButtonClicked()
    {
        if (selectedHeroList.Count == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }

        if (!HasMaterials())
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NotEnoughMaterial);
            return;
        }

        if (!NecessaryGold.CanPass())
        {
            CommonProcedure.CreateNotEnoughGoldPopUp();
            return;
        }

        bool isMasteryEnough = GetPartyAlchemyMastery() >= spec.AlchemyPoint;
        // Too little mastery is refused outright unless the party is full.
        if (!isMasteryEnough && selectedHeroList.Count < MaxWorkerCount)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Alchemy_InsufficientMastery);
            return;
        }

        if (!isMasteryEnough)
        {
            // A full party short on mastery must confirm first; the message embeds
            // DurationLabel.text, BBCode colour tags included, and ProcessWork runs on yes.
            UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_MasteryNotEnough_ButFullParty, DurationLabel.text), ProcessWork);
            return;
        }

        ProcessWork();
    }

    private void ProcessWork()
    {
        // The heroes are copied into a new list, so later changes to the selection don't reach the
        // work; the end time is now plus the duration computed at this moment.
        var work = new AlchemyLabor(
            0,
            new List<HeroData>(selectedHeroList),
            TimeManager.Now(),
            TimeManager.Now().AddSeconds(GetDurationSeconds()),
            spec.UniqueID);

        GameInstance.Instance.PlayerData.AlchemyDataManager.AddWork(work, startedWork =>
        {
            OnButtonClicked_Base_Close();
            listItem.Init(startedWork.Spec, startedWork);
        });
    }

    /// <summary>
    /// Closes without starting any work.
    /// </summary>
    public void OnCancelButtonClicked()
    {
        OnButtonClicked_Base_Close();
    }
}
