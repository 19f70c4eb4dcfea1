/*
 * Shows the currently open guerrilla stages and details of the selected one. Create refuses to
 * open when no stage is open. Init clears the selection and asks the data manager to refresh the
 * list asynchronously. RefreshUIList, the callback, picks a stage, fills the list and selects it.
 * ListItemClicked redraws the info panel and pushes the choice into every row. While no stage is
 * selected the panel is blank and the battle buttons do nothing.
 */
using Inn.Client;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiWinPopUpGuerrillaStageSelection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel StageNameLabel;
    public StandardIconDefaultHolder[] Enemies;
    public UILabel RecommendPowerLabel;
    public UILabel RecommendPowerValueLabel;
    public UILabel TipTextLabel;
    public StandardIconDefaultHolder[] Rewards;
    public UILabel RewardLabel;
    public UILabel DivideBarLabel;
    public UILabel StageEmptyLabel;
    public UISprite EnterButtonSprite;
    public UILabel EnterButtonLabel;
    public UiWinPopUpGuerrillaStageListController StageListController;

    private GuerrillaDungeonStageSpec targetStageSpec;

    public static UiWinPopUpGuerrillaStageSelection Create()
    {
        // Callers get null instead of a window when no stage is open.
        if (GameInstance.Instance.GuerrillaDungeonDataManager.GetOpenedStageNames().Count == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_GuerrillaDungeonEmptyStages);
            return null;
        }
        
        var ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/DungeonSelection/GuerrillaDungeon/WinGuerrillaDungeon") as UiWinPopUpGuerrillaStageSelection;
        
        ui.Init();
        ui.Show();

        return ui;
    }

    public void Init()
    {
        // Cleared before the asynchronous refresh so the battle buttons do nothing until the list
        // arrives.
        targetStageSpec = null;
        StageListController.Clear();

        InitializeLabels();
        RefreshStageList();
    }

    private void InitializeLabels()
    {
        TitleLabel.text = ConstString.UI_GuerrillaDungeonTitleModified;
        RewardLabel.text = ConstString.UI_RewardText;
        RecommendPowerLabel.text = ConstString.UI_RecommendPower;
        TipTextLabel.text = "{TIP TIP TIP!}";
        DivideBarLabel.text = ConstString.UI_StageList;
        EnterButtonLabel.text = ConstString.UI_ReadyForBattleButton;

        StageEmptyLabel.text = string.Empty;
    }

    private void InitializeInfo()
    {
        foreach (var item in Enemies)
        {
            item.Icon.ClearAndShowBaseBackgroundImage();
        }
        foreach (var item in Rewards)
        {
            item.Icon.ClearAndShowBaseBackgroundImage();
        }

        // With no stage the text labels are blanked, and the icons stay cleared from above.
        if (targetStageSpec != null)
        {
            StageNameLabel.text = GameInstance.Instance.StageNameGuerrillaLangSpec.FindByName(targetStageSpec.UiStageNameId);

            RecommendPowerValueLabel.text = "TEMP " + targetStageSpec.StageIndex.ToString();

            TipTextLabel.text = "MUST BE INCLUDED : " + StageNameLabel.text;

            List<HeroSpec> enemies = StageSpecManager.GetEnemies(targetStageSpec);
            for (int i = 0; i < enemies.Count; i++)
            {
                if (i >= Enemies.Length)
                {
                    break;
                }

                var heroData = new HeroData(enemies[i], null);
                heroData.CurrentLevel = targetStageSpec.StageLevel + enemies[i].LevelMod;
                Enemies[i].Icon.UpdateFrom(heroData);
            }

			// ★ 서버에서 주는 값이 아니라 직접 처리
			if (targetStageSpec.UiStageDescription.Contains ("Gold")) {
				// 다른 화폐단위로 만들는건 흔치 않은 경우라 그냥 이렇게 바로 처리 한다.
				Rewards [0].Icon.OtherItemIconControl.UpdateFromGoldAsReward ();
				// Only Rewards[0] is set. Gold is tested first, so a description containing both
				// words gets the gold sprite.
				Rewards [0].Icon.OtherItemIconControl.MainOtherIconSprite.spriteName = "gold";

			}  else if (targetStageSpec.UiStageDescription.Contains ("Exp")) {
				Rewards [0].Icon.OtherItemIconControl.UpdateFromGoldAsReward ();
				// Same reward setup as gold; only the sprite name differs.
				Rewards [0].Icon.OtherItemIconControl.MainOtherIconSprite.spriteName = "exp";
			}
        }
        else
        {
            StageNameLabel.text = string.Empty;
            RecommendPowerValueLabel.text = string.Empty;
            TipTextLabel.text = string.Empty;
        }
    }

    private void RefreshStageList()
    {
        // Unity's overloaded equality catches a window destroyed before the refresh.
        if (this == null || gameObject == null)
        {
            return;
        }

        // RefreshUIList runs when the manager reports the refreshed list.
        GameInstance.Instance.GuerrillaDungeonDataManager.RefreshDungeonList(RefreshUIList);
    }

    private void RefreshUIList()
    {
        var stageInfoList = GameInstance.Instance.GuerrillaDungeonDataManager.GuerrillaDungeonOpenInfo.Values.ToList();

        if (stageInfoList.Count > 0)
        {
            // The recent dungeon is not checked against stageInfoList. If it is no longer open, no
            // row is marked as checked.
            targetStageSpec = GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.GetRecentlyEnteredGuerrillaDungeon() as GuerrillaDungeonStageSpec;
            if (targetStageSpec == null)
            {
                targetStageSpec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(stageInfoList[0].StageSpecName) as GuerrillaDungeonStageSpec;
            }

            StageListController.AddListContents(stageInfoList, targetStageSpec, ListItemClicked);

            StageEmptyLabel.text = string.Empty;
        }
        else
        {
            targetStageSpec = null;
            StageEmptyLabel.text = ConstString.UI_GuerrillaDungeonEmptyStages;
            // targetStageSpec is null here, so the battle buttons do nothing and the disabled
            // sprite matches that.
            ButtonSpriteProcedure.SetDisabledButtonSprite(EnterButtonSprite);
        }

        // Runs in both branches so the info panel always matches the current selection.
        ListItemClicked(targetStageSpec);
    }

    private void ListItemClicked(GuerrillaDungeonStageSpec stageSpec)
    {
        // The guard tests the stored field, not the argument. While nothing is selected, calls
        // only redraw the empty panel; once a stage is selected, a null argument clears the
        // selection.
        if(targetStageSpec == null)
        {
            InitializeInfo();
            return;
        }

        targetStageSpec = stageSpec;

        InitializeInfo();

        StageListController.ListContents.ForEachListItem((baseItem) =>
        {
            var item = baseItem as UiWinPopUpGuerrillaStageListItem;
            if (item != null)
            {
                item.Refresh(stageSpec);
                return true;
            }
            return false;
        });
        
    }

    public void BattleReadyButtonClicked()
    {
        if (targetStageSpec != null)
        {
            UIWinPopUpDungeonPartySelection.Create(targetStageSpec);
        }
    }

    public void BattleReadyButtonClickedForTutorial()
    {
        if (targetStageSpec != null)
        {
            UIWinPopUpDungeonPartySelection.Create(targetStageSpec, true);
        }
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(ConstString.UI_GuerrillaDungeonTitleModified, "Battle_Guerrilla");
    }
}
