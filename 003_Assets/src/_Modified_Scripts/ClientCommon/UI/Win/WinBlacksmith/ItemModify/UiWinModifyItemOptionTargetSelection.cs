/*
 * A Unity window for setting up an item option modification job at one blacksmith workbench.
 * Create pushes the window and Init resets it. Picking equipment opens a child window whose
 * confirmation calls OnItemSelected, which loads the modify spec for the blacksmith level and item
 * rarity and enables hero selection. The hero window's confirmation calls OnHeroSelected with the
 * heroes, duration and points. ConditionCheckSuccessHandler validates the selection, may ask for
 * confirmation, and ProcessWork hands the job to the labor manager.
 */
using Inn.Common;
using Inn.Network.API.Definitions.ItemGen;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.UI2.Win.WinIventory;

public class UiWinModifyItemOptionTargetSelection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel EquipmentTitleLabel;
    public UILabel SelectEquipmentButtonLabel;
    public UiWinModifyItemOptionFixControl ItemOptionControl;
    public UILabel DurationLabel;
    public UILabel MaterialTitleLabel;
    public UiRequiredMaterialsHolder Materials;
    public UILabel SelectHeroTitleLabel;
    public UILabel RequiredBlacksmithPointDescLabel;
    public UILabel RequiredBlacksmithPointLabel;
    public UISprite SelectHeroButtonSprite;
    public UILabel SelectHeroButtonLabel;
    public StandardIconDefaultHolders HeroIcons;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;
    public GameObject ReadyToWorkMark;

    /// <summary>
    /// Null until an item is chosen. ConditionCheckSuccessHandler treats null as "no target
    /// selected".
    /// </summary>
    private ItemGenModifySpec modifySpec;
    private int workbenchIndex;
    /// <summary>
    /// True only when points are required, IsReadyToWork accepts the selection, and current points
    /// are still below the requirement. It triggers the extra confirmation.
    /// </summary>
    private bool isReadyWithNotEnuoughMastery;
    private bool isHeroSelectEnabled;
    /// <summary>
    /// Replaced by the list passed to OnHeroSelected. ClearHeroes empties it in place, so it
    /// empties that same list object.
    /// </summary>
    private List<HeroData> selectedHeros = new List<HeroData>();

    public static UiWinModifyItemOptionTargetSelection Create(int workbenchIndex)
    {        
        var win = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Blacksmith/Modify/WinModifyItemOptionTargetSelection") as UiWinModifyItemOptionTargetSelection;
        win.Init(workbenchIndex);
        win.Show();

        return win;
    }

    private void Init(int workbenchIndex)
    {
        this.workbenchIndex = workbenchIndex;

        var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Blacksmith);
        // The workbench index is shown one-based: index 0 appends " 1" after the formatted level
        // title.
        TitleLabel.text = string.Format(ConstString.UI_Blacksmith_ItemModify_ModifyTableTitle, levelData.Level) + " " + (workbenchIndex + 1);
        EquipmentTitleLabel.text = ConstString.Equipment;
        SelectEquipmentButtonLabel.text = ConstString.UI_Blacksmith_SelectEquipment;
        MaterialTitleLabel.text = ConstString.UI_Blacksmith_RequiredMaterials;
        SelectHeroTitleLabel.text = ConstString.Hero;
        // Hero selection stays disabled until OnItemSelected sets modifySpec, because the hero
        // window is created with modifySpec.
        DisableHeroSelectButton();
        SelectHeroButtonLabel.text = ConstString.UI_Blacksmith_SelectHero;
        RequiredBlacksmithPointDescLabel.text = ConstString.UI_Blacksmith_ItemModify_BlacksmithPointDescription;
        ConfirmButtonLabel.text = ConstString.Confirm;
        CancelButtonLabel.text = ConstString.Cancel;

        ItemOptionControl.Clear();
        SetDurationLabel(TimeSpan.Zero, false);
        Materials.Clear();
        Materials.SetInfoScale(1.5f);
        ClearHeroes();
    }

    private void SetDurationLabel(TimeSpan duration, bool overMasteryPoint)
    {
        DurationLabel.text = DurationUIProcedure.GetDurationLabelWithMasteryColor(duration, overMasteryPoint, selectedHeros.Count, 5);
    }

    private void SetRequiredBlacksmithPointLabel(int cur, int required)
    {        
        RequiredBlacksmithPointLabel.text = MasteryPointProcedure.GetRequiredPointLabel(cur, required, selectedHeros.Count, 5);
        ReadyToWorkMark.SetActive(false);
        isReadyWithNotEnuoughMastery = false;

        // The required > 0 check keeps the mark off after ClearHeroes, which passes 0 and 0.
        if (required > 0 && MasteryPointProcedure.IsReadyToWork(cur, required, selectedHeros.Count, 5))
        {
            ReadyToWorkMark.SetActive(true);
            // For example, with 80 of 100 points and a selection that IsReadyToWork accepts, the
            // mark shows and the flag is set.
            if (cur < required) isReadyWithNotEnuoughMastery = true;
        }
    }

    private void OnItemSelected(ItemInstance item)
    {
        var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Blacksmith);
        modifySpec = GameInstance.Instance.ItemGenSpec.GetModifySpec(levelData.Level, item.ItemRarity);
        ItemOptionControl.Init(item, modifySpec);
        // Heroes chosen for a previous item are dropped, because the spec and its requirements
        // have changed. Clearing first also makes the label helpers below see a count of 0.
        ClearHeroes();
        SetDurationLabel(TimeSpan.FromSeconds(modifySpec.RunningTime), false);
        SetRequiredBlacksmithPointLabel(0, modifySpec.BlacksmithPoint);
        EnableHeroSelectButton();
        Materials.Clear();
        foreach (var material in modifySpec.Materials)
        {
            Materials.AddNecessaryMaterial(material.Key, material.Value);
        }
    }

    private void OnHeroSelected(List<HeroData> heroes, TimeSpan duration, int curBlacksmithPoint, int requiredBlacksmithPoint)
    {
        selectedHeros = heroes;
        // Duration is marked as over the mastery point once current points reach the requirement,
        // for example 120 against 100.
        SetDurationLabel(duration, curBlacksmithPoint >= requiredBlacksmithPoint);
        SetRequiredBlacksmithPointLabel(curBlacksmithPoint, requiredBlacksmithPoint);

        HeroIcons.Clear();
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroIcons.Icons[i].UpdateFrom(heroes[i]);
        }
    }

    private void ClearHeroes()
    {
        HeroIcons.Clear();
        selectedHeros.Clear();
        ReadyToWorkMark.SetActive(false);
        SetRequiredBlacksmithPointLabel(0, 0);
    }

    private void DisableHeroSelectButton()
    {
        isHeroSelectEnabled = false;
        ButtonSpriteProcedure.SetDivideButtonGray(SelectHeroButtonSprite);
    }

    private void EnableHeroSelectButton()
    {
        isHeroSelectEnabled = true;
        ButtonSpriteProcedure.SetDivideButtonYellow(SelectHeroButtonSprite);
    }

    public void OnSelectEquipmentButtonClicked()
    {
        var win = UiWinModifyItemTargetItemSelection.Create();
        // Each click creates a new selection window and subscribes to its confirmation.
        win.OnConfirm += OnItemSelected;
    }

    public void OnSelectHeroButtonClicked()
    {
        if (isHeroSelectEnabled == false)
        {
            return;
        }

        // Passing the spec gives the hero window the requirements it reports back through
        // OnHeroSelected.
        var win = UiWinModifyItemTargetHeroSelection.Create(modifySpec);
        win.OnConfirm += OnHeroSelected;
    }

    public void ConditionCheckSuccessHandler()
    {
        if (modifySpec == null)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmith_SelectTarget);
            return;
        }

        if (selectedHeros.Count <= 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_Blacksmtih_SelectWorkers);
            return;
        }

        if (isReadyWithNotEnuoughMastery)
        {
            // The current duration label text is embedded in the message. ProcessWork is passed as
            // the dialog's callback rather than called directly.
            UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_MasteryNotEnough_ButFullParty, DurationLabel.text), ProcessWork);
        }
        else
        {
            ProcessWork();
        }
    }

    private void ProcessWork()
    {
        var item = ItemOptionControl.Item;
        // Copies the option fix choice from the control onto the item before it is handed to the
        // labor manager.
        item.OptionFixed = ItemOptionControl.OptionFixInfo;
        // OnCancelButtonClicked is passed as the callback, so the labor manager can hide this
        // window.
        GameInstance.Instance.PlayerData.BlacksmithLaborManager.AddWork(item, selectedHeros, workbenchIndex, OnCancelButtonClicked);
    }

    public void OnCancelButtonClicked()
    {
        Hide();
    }
}
