/*
 * Lets the player pick up to five idle heroes for an exploration party from a hero inventory. The
 * choice is mirrored in a row of holder slots, along with the party's summed exploration points,
 * expected duration and a ready mark. Create pushes the window, binds Escape to cancel and stores
 * the callback, then Init copies the starting party and wires both the inventory and the holder
 * slots. Inventory taps and slot taps both edit selectedHeroList, while checkedHeroCount trails
 * one step behind so UpdateHeroCheckList can tell an add from a removal. Confirm returns the
 * edited list; Cancel returns the copy taken in Init.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Inn.Network.API.Definitions.Spec;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class UiWinPopUpExplorationPartySelection : UiWindow
{
    public UILabel MainTitleLabel;
    public UILabel ExplorationTimeTextLabel;
    public UILabel TimeLabel;
    public UILabel MasteryTipLabel;
    public UILabel MasteryLabel;
    public UILabel SubTitleLabel;
    public StandardIconDefaultHolders HeroHolders;
    public InventoryControllerHero HeroController;
    public UILabel NoCandidatesLabel;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;
    public GameObject ReadyToWorkMark;

    private ExplorationSpec targetSpec;
    /// <summary>
    /// Separate copy of the starting party, handed back on cancel so that edits made in this window
    /// do not reach the caller through it.
    /// </summary>
    private List<HeroData> originalHeroList;
    /// <summary>
    /// Party being edited. When Init receives a list, this is that same list object, so adds and
    /// removes here change the caller's list directly.
    /// </summary>
    private List<HeroData> selectedHeroList;
    /// <summary>
    /// Party size as of the last holder update. After each change it is compared with
    /// selectedHeroList.Count to tell an add from a removal, and the inventory handler uses it to
    /// enforce the limit of maxHeroCount.
    /// </summary>
    private int checkedHeroCount;
    private int maxHeroCount = 5;
    private System.Action<List<HeroData>> callback;

    private void Awake()
    {
        MainTitleLabel.text = ConstString.UI_Blacksmith_ModifyOptionHeroSelect;
        ExplorationTimeTextLabel.text = ConstString.UI_Exploration_Duration;
        MasteryTipLabel.text = ConstString.UI_ExplorationPointDescription;
        SubTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;
        ReadyToWorkMark.SetActive(false);
    }

    public static UiWinPopUpExplorationPartySelection Create(System.Action<List<HeroData>> CallBack, ExplorationSpec spec, List<HeroData> heroes)
    {
        UiWinPopUpExplorationPartySelection res = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Exploration/WinPopUpExplorationPartySelection") as UiWinPopUpExplorationPartySelection;
        // Escape acts like Cancel and returns the unedited party.
        ExternalInputController.Instance.SetEscapeKeyEvent(res.OnCancelButtonClicked);
        res.callback = CallBack;
        res.Init(spec, heroes);
        res.Show();
        return res;
    }

    public override void Refresh()
    {
        // Restores the Escape-to-cancel binding on refresh; the long-press path in the inventory
        // handler resets that binding before opening hero management.
        ExternalInputController.Instance.SetEscapeKeyEvent(OnCancelButtonClicked);
        base.Refresh();
    }

    void Init(ExplorationSpec spec, List<HeroData> heroes)
    {
        targetSpec = spec;
        originalHeroList = new List<HeroData>(heroes);
        if (heroes != null)
        {
            // Slot i shows the i-th preset hero; the remaining slots keep their default look.
            selectedHeroList = heroes;
            for (int i = 0; i < selectedHeroList.Count; i++)
                HeroHolders.Icons[i].UpdateFrom(selectedHeroList[i]);
        }
        else
            selectedHeroList = new List<HeroData>();
        // Every holder slot routes its taps to HeroHolderClickEvent, which removes the hero shown
        // in that slot.
        foreach (var item in HeroHolders.Icons)
            item.SetClickHandler(HeroHolderClickEvent);

        NoCandidatesLabel.text = string.Empty;
        InitInventory();
        UpdatePartyPower();
    }

    void InitInventory()
    {
        // With no hired heroes only the empty message is shown: the inventory is not filled, no
        // click handler is attached and checkedHeroCount stays 0.
        if (GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.Count == 0)
        {
            NoCandidatesLabel.text = ConstString.UI_Bedroom_NoCandidatesMsg;
            return;
        }
        HeroController.ShowSortTargetPoint(Inn.Network.API.Definitions.Types.ParamType.ExplorationPoint);
        HeroController.SetAutoStatusLabel();
        HeroController.SetAutoBlindIcon();
        // Lists the heroes with the current party passed in, then syncs checkedHeroCount so the
        // first click compares against the starting size.
        HeroController.CreateListContents(selectedHeroList, false);
        checkedHeroCount = selectedHeroList.Count;

        HeroController.Clicked += (icon, isLongPress) =>
        {
            if (icon == null)
                return;
            // A long press only opens hero management for that hero; the selection does not
            // change.
            if (isLongPress)
            {
                if (icon.TargetData != null)
                {
                    ExternalInputController.Instance.ResetEscapeKeyEvent();
                    Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.TargetData);
                }
                return;
            }
            // Unchecking removes the hero, but its icon is re-enabled only when the hero's action
            // type is DoNothing, so icons of busy heroes stay inactive.
            if (icon.IsChecked)
            {
                selectedHeroList.Remove(icon.TargetData);
                icon.IsChecked = false;
                if (icon.TargetData.ActionType.IsActionType(Inn.Network.API.Definitions.Types.HeroActionType.DoNothing))
                    icon.IsButtonColorActive = true;
            }
            else
            {
                // The limit is checked against checkedHeroCount, not the list count, so a tap past
                // five returns before anything changes.
                if (checkedHeroCount == maxHeroCount)
                    return;
                //자유 기사 이외 선택 불가
                if (!icon.TargetData.ActionType.IsActionType(Inn.Network.API.Definitions.Types.HeroActionType.DoNothing))
                    return;
                // 이미 선택된 영웅일 경우 선택 불가
                if (!icon.IsButtonColorActive && !icon.IsChecked)
                    return;
                // Adding marks the icon checked and inactive, the state the guard above refuses on
                // later taps.
                selectedHeroList.Add(icon.TargetData);
                icon.IsChecked = true;
                icon.IsButtonColorActive = false;
            }
            // checkedHeroCount still holds the size from before this click, which is how
            // UpdateHeroCheckList chooses between add and remove.
            UpdateHeroCheckList(icon.TargetData);
        };
    }

    /// <summary>
    /// Example: with checkedHeroCount at 2, an add makes the list 3 long and takes the add branch,
    /// while a removal makes it 1 long and takes the remove branch. Equal counts only redraw the
    /// slots and do not recompute power.
    /// </summary>
    void UpdateHeroCheckList(HeroData heroData)
    {
        if (checkedHeroCount == selectedHeroList.Count)
        {
            for (int i = 0; i < HeroHolders.Icons.Count; i++)
            {
                if (i < selectedHeroList.Count && selectedHeroList[i] != null)
                    HeroHolders.Icons[i].UpdateFrom(selectedHeroList[i]);
                else
                    HeroHolders.Icons[i].ClearAndShowBaseBackgroundImage();
            }
        }
        else if (checkedHeroCount < selectedHeroList.Count)//add
            AddHeroToParty(heroData);
        else//remove
            RemoveHeroFromParty(heroData);
    }

    /// <summary>
    /// Sums ExplorationPoint over the party, skipping null entries, then refreshes the mastery
    /// label, duration, same-hero markers and ready mark. Example: heroes with 4, 6 and 8 points
    /// give power 18, which is compared against the spec's ExplorationPoint.
    /// </summary>
    void UpdatePartyPower()
    {
        var power = 0;
        for (int i = 0; i < selectedHeroList.Count; i++)
        {
            HeroData heroData = selectedHeroList[i];
            if (heroData == null)
                continue;
            power += heroData.ExplorationPoint;
        }

        // Before the exploration tutorial is cleared, the requirement shown is
        // MinPowerValueForTutorial, and the duration is computed as if the party exactly met the
        // spec's requirement, with the mastery color flag off.
        if (!GameInstance.Instance.PlayerData.AccountData.IsExplorationTutoCleared)
        {
            MasteryLabel.text = MasteryPointProcedure.GetRequiredPointLabel(power, UiWinPopUpExplorationReady.MinPowerValueForTutorial, selectedHeroList.Count, 5);
            TimeSpan timeSpan = TimeSpan.FromSeconds(CommonCalculator.CalculateEffectiveDurationByMastery(targetSpec.RunningTimeMin * 60, targetSpec.ExplorationPoint, targetSpec.ExplorationPoint, selectedHeroList.Count, 5)); 
            TimeLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(timeSpan, false, selectedHeroList.Count, 5);
        }
        else
        {
            MasteryLabel.text = MasteryPointProcedure.GetRequiredPointLabel(power, targetSpec.ExplorationPoint, selectedHeroList.Count, 5);
            TimeSpan timeSpan = TimeSpan.FromSeconds(CommonCalculator.CalculateEffectiveDurationByMastery(targetSpec.RunningTimeMin * 60, targetSpec.ExplorationPoint, power, selectedHeroList.Count, 5));
            TimeLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(timeSpan, power >= targetSpec.ExplorationPoint, selectedHeroList.Count, 5);
        }

        //Update Same Hero Status
        HeroInventoryControllerCommonProcedure.UpdateSameHeroStatus(HeroHolders.Icons.Select(x => x.HeroIconControl.TargetHeroData).ToList(), HeroController, HeroHolders.Icons.Count);

        // Whether the mark shows is decided by MasteryPointProcedure.IsReadyToWork from the power,
        // the requirement and the party size, with the same literal 5 as above.
        if (MasteryPointProcedure.IsReadyToWork(power, targetSpec.ExplorationPoint, selectedHeroList.Count, 5))
        {
            ReadyToWorkMark.SetActive(true);
        }
        else
        {
            ReadyToWorkMark.SetActive(false);
        }
    }

    void AddHeroToParty(HeroData heroData)
    {
        // The new hero fills the slot at the old party size, which is the first empty slot,
        // because slots 0 to checkedHeroCount-1 are filled in order.
        HeroHolders.Icons[checkedHeroCount].UpdateFrom(heroData);
        checkedHeroCount = selectedHeroList.Count;
        UpdatePartyPower();
    }

    void RemoveHeroFromParty(HeroData heroData)
    {
        if(heroData == null)
            return;

        // A removal can leave a gap anywhere, so every slot is redrawn from the list: later heroes
        // shift forward and the trailing slots are cleared.
        checkedHeroCount = selectedHeroList.Count;
        for (int i = 0; i < HeroHolders.Icons.Count; i++)
        {
            if (i < selectedHeroList.Count &&selectedHeroList[i] != null)
                HeroHolders.Icons[i].UpdateFrom(selectedHeroList[i]);
            else
                HeroHolders.Icons[i].ClearAndShowBaseBackgroundImage();
        }
        UpdatePartyPower();
    }

    /// <summary>
    /// Handles taps on a holder slot. Empty slots are ignored, a long press opens hero management,
    /// and a short press removes that hero and re-enables its inventory icon.
    /// </summary>
    void HeroHolderClickEvent(StandardIconHandler icon, bool isLongPress)
    {
        if(icon.HeroIconControl.TargetHeroData == null)
            return;
        
        if (isLongPress)
        {
            Assets._02.Scripts.HeroManagement.UiWinHeroManagement.Create(icon.HeroIconControl.TargetHeroData);
        }
        else
        {
            foreach (var item in HeroController.IconDataList)
            {
                if (item.TargetData == icon.HeroIconControl.TargetHeroData)
                {
                    selectedHeroList.Remove(item.TargetData);
                    item.IsChecked = false;
                    item.IsButtonColorActive = true;
                }
            }
            // checkedHeroCount still holds the old size here, so RemoveHeroFromParty syncs it,
            // redraws the slots and recomputes power after the list has shrunk.
            RemoveHeroFromParty(icon.HeroIconControl.TargetHeroData);
        }       
    }

    public void OnCancelButtonClicked()
    {
        // Cancel hands back the copy taken in Init; confirm hands back the edited list.
        if (callback != null)
            callback(originalHeroList);
        OnButtonClicked_Base_Close();
    }

    public void OnConfirmButtonClicked()
    {
        if (callback != null)
            callback(selectedHeroList);
        OnButtonClicked_Base_Close();
    }
}
