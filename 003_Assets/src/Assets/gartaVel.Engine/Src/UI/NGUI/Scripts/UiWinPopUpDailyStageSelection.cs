/*
 * Shows today's daily dungeon stages, details of the selected stage, and the entrance counter.
 * Create picks a default stage, then Init fills the labels, builds the list and selects that
 * stage. Selecting a stage, by click or directly, stores it, redraws the enemy and reward panels,
 * and pushes the choice into every row. clearedCount against maxCount decides whether battle may
 * start. A paid reset asks the server first and zeroes the count only on success.
 */
using Inn.Client;
using Inn.Client.Network;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
using UnityEngine;

public class UiWinPopUpDailyStageSelection : UiWindow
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
    public UILabel CountLabel;
    public UILabel ResetButtonLabel;
    public UILabel StageEmptyLabel;
    public UILabel EnterButtonLabel;
    public UiWinPopUpDailyStageListController StageListController;

    private WeeklyDungeonStageSpec targetStageSpec;

    private int clearedCount;
    private int maxCount;

    public static UiWinPopUpDailyStageSelection Create()
    {
        var ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/DungeonSelection/DailyDungeon/WinDailyDungeon") as UiWinPopUpDailyStageSelection;

        // Prefers the recently entered daily dungeon when it is a WeeklyDungeonStageSpec.
        // Otherwise it takes index 0 of today's list, which needs that list to be non-empty.
        var defaultSpec = GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.GetRecentlyEnteredDailyDungeon() as Inn.Network.API.Definitions.Spec.Battle.Stage.WeeklyDungeonStageSpec;
        if (defaultSpec == null)
        {
            defaultSpec = GameInstance.Instance.WeeklyDungeonDataManager.GetStageSpecsOfTheDay()[0];
        }

        ui.Init(defaultSpec);

        ui.Show();

        return ui;
    }

    public void Init(WeeklyDungeonStageSpec spec)
    {
        clearedCount = GameInstance.Instance.WeeklyDungeonDataManager.WeeklyDungeonClearedCount;
        // With maxCount 5 and clearedCount 2, the counter shows 3 of 5 and canEnter is true. At
        // clearedCount 5 it shows 0 of 5 and entry is refused.
        maxCount = 5;

        TitleLabel.text = GameInstance.Instance.DungeonTitleNameWeeklyLangSpec.FindByName(spec.UiTitleNameId);
        RewardLabel.text = ConstString.UI_RewardText;
        RecommendPowerLabel.text = ConstString.UI_RecommendPower;
        TipTextLabel.text = "{TIP TIP TIP!}";
        DivideBarLabel.text = ConstString.UI_StageList;
        EnterButtonLabel.text = ConstString.UI_ReadyForBattleButton;
        ResetButtonLabel.text = ConstString.UI_DailyDungeonEntranceCountReset;

        StageEmptyLabel.text = string.Empty;

        // Must be set before RefreshStages, which uses it to mark the checked row and to select
        // it.
        targetStageSpec = spec;

        RefreshStages();
        InitEntranceCountGroup();
    }

    private void InitializeInfo()
    {
        // Every icon slot is cleared first, so slots past the new stage's enemy or reward count do
        // not keep the previous stage's icons.
        foreach (var item in Enemies)
        {
            item.Icon.ClearAndShowBaseBackgroundImage();
        }
        foreach (var item in Rewards)
        {
            item.Icon.ClearAndShowBaseBackgroundImage();
        }

        StageNameLabel.text = GameInstance.Instance.StageNameWeeklyLangSpec.FindByName(targetStageSpec.UiStageNameId);

        RecommendPowerValueLabel.text = "TEMP " + targetStageSpec.StageIndex.ToString();

        // Reads the stage name label assigned just above, so these two steps must stay in this
        // order.
        TipTextLabel.text = "MUST BE INCLUDED : " + StageNameLabel.text;

        List<HeroSpec> enemies = StageSpecManager.GetEnemies(targetStageSpec);
        // Enemies beyond the number of holders are dropped. With 4 enemies and 3 holders, only the
        // first 3 are shown.
        for (int i = 0; i < enemies.Count; i++)
        {
            if (i >= Enemies.Length)
            {
                break;
            }

            var heroData = new HeroData(enemies[i], null);
            // Displayed level is the stage level plus the hero's LevelMod, e.g. 10 + 2 = 12.
            heroData.CurrentLevel = targetStageSpec.StageLevel + enemies[i].LevelMod;
            Enemies[i].Icon.UpdateFrom(heroData);
        }

        var rewards = WeeklyDungeonStageSpecManager.GetRewards(targetStageSpec);
        for (int i = 0; i < rewards.Count; i++)
        {
            if (i >= Rewards.Length)
            {
                break;
            }

            Rewards[i].Icon.UpdateFrom(rewards[i]);
            Rewards[i].Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        }
    }

    private void RefreshStages()
    {
        var stageList = GameInstance.Instance.WeeklyDungeonDataManager.GetStageSpecsOfTheDay();

        // ListItemClicked is handed to every row as its click callback.
        StageListController.AddListContents(stageList, targetStageSpec, ListItemClicked);

        // Called directly so the info panel and row highlights match the initial selection without
        // a click.
        ListItemClicked(targetStageSpec);
    }

    private void InitEntranceCountGroup()
    {
        CountLabel.text = string.Format(ConstString.UI_DailyDungeonCountFormat, maxCount - clearedCount, maxCount);
    }

    private bool canEnter
    {
        get
        {
            if (clearedCount < maxCount)
            {
                return true;
            }
            return false;
        }
    }

    private void ListItemClicked(WeeklyDungeonStageSpec stageSpec)
    {
        targetStageSpec = stageSpec;

        InitializeInfo();

        // Each row only stores the new spec here and redraws itself in its own Update.
        StageListController.ListContents.ForEachListItem((baseItem) =>
        {
            var item = baseItem as UiWinPopUpDailyStageListItem;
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
        if (canEnter)
        {
            UIWinPopUpDungeonPartySelection.Create(targetStageSpec);
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_DailyDungeonCannotEnterCountMax);
        }
    }

    public void BattleReadyButtonClickedForTutorial()
    {
        UIWinPopUpDungeonPartySelection.Create(targetStageSpec, true);
    }

    public void OnResetButtonClicked()
    {
        // The reset is refused if the list was already refreshed, or if nothing has been cleared
        // yet. Only otherwise does the gem confirmation open.
        if(GameInstance.Instance.WeeklyDungeonDataManager.WeeklyDungeonListRefreshed)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_CannotDailyDungeonResetMsgByRefreshCount);
        }
        else if(GameInstance.Instance.WeeklyDungeonDataManager.WeeklyDungeonClearedCount == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_CannotDailyDungeonResetMsgByFullCount);
        }
        else
        {
            UiWinSimpleConfirmUseGem.Create(500, ConstString.UI_DailyDungeonResetMsg, () =>
            {
                OnResetConfirm();
            });
        }
    }

    private void OnResetConfirm()
    {
        // All local changes wait for the server's success callback. The same gem amount shown in
        // the confirmation is paid, the count is zeroed, and the refreshed flag is set, which
        // blocks the next reset through the first check in OnResetButtonClicked.
        GameInstance.Instance.Network.WeeklyDungeon.Reset(() =>
            {
                AccountProcedure.Pay((Inn.Network.API.Definitions.Types.CostType)CostType.Gem, 500);

                GameInstance.Instance.WeeklyDungeonDataManager.SetClearedCount(0);
                GameInstance.Instance.WeeklyDungeonDataManager.SetListRefreshed();

                // Read back from the manager so the window's copy matches what SetClearedCount
                // stored.
                clearedCount = GameInstance.Instance.WeeklyDungeonDataManager.WeeklyDungeonClearedCount;

                InitEntranceCountGroup();

                UiWinSimpleNotification.CreateA1(ConstString.UI_DailyDungeonRefreshedMsg);
            });
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(ConstString.UI_TitleDailyDungeon, "Battle_Weekly");
    }
}
