/*
 * Stage picker for one scenario dungeon. Create pushes the window and runs Init with a stage spec.
 * Init labels the window and subscribes RefreshStages to difficulty changes. RefreshStages loads
 * the stage list for the dungeon and selected difficulty, keeps the target stage if the list has
 * it, fills the list controller and selects the target through ListItemClicked. ListItemClicked
 * makes a stage the target, redraws its enemies and rewards, and refreshes every row. The battle
 * buttons open party selection for the target stage, differing only in the tutorial flag.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Linq;
using UnityEngine;
using Inn.Network.API.Definitions;

public class UiWinPopUpScenarioStageSelection : UiWindow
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
    public UILabel EnterButtonLabel;

    public UiWinPopUpScenarioStageListController StageListController;

    public ScenarioDungeonDifficultyControl difficultyControl;

    public GameObject CloseButton;

    /// <summary>
    /// Set once in Init; every difficulty change reloads stages of this same dungeon.
    /// </summary>
    private int dungeonIndex;

    /// <summary>
    /// The stage that the info panel, list rows and battle buttons all refer to.
    /// </summary>
    private ScenarioDungeonStageSpec targetStageSpec;

    public static UiWinPopUpScenarioStageSelection Create(ScenarioDungeonStageSpec spec)
    {
        var uiInst = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/DungeonSelection/ScenarioDungeon/WinScenarioDungeon")
                     as UiWinPopUpScenarioStageSelection;
        uiInst.Init(spec);
        uiInst.Show();

        return uiInst;
    }

    public void Init(ScenarioDungeonStageSpec spec)
    {
        TitleLabel.text = GameInstance.Instance.LocationNameLangSpec.FindByName(spec.DungeonUiNameId);
        RewardLabel.text = ConstString.UI_RewardText;
        RecommendPowerLabel.text = ConstString.UI_RecommendPower;
        TipTextLabel.text = "{TIP TIP TIP!}";
        DivideBarLabel.text = ConstString.UI_StageList;
        EnterButtonLabel.text = ConstString.UI_ReadyForBattleButton;

        difficultyControl.Init(spec);
        // Subscribed before the first RefreshStages call below, so later difficulty changes
        // rebuild the list the same way.
        difficultyControl.OnDifficultyChanged += RefreshStages;

        dungeonIndex = spec.DungeonIndex;

        targetStageSpec = spec;
        RefreshStages();
    }

    private void InitializeInfo()
    {
        //-- Enemy list initialize -- //
        foreach (var enemy in Enemies)
        {
            // All slots are cleared first, so slots beyond a shorter enemy or reward list stay
            // empty.
            enemy.Icon.ClearAndShowBaseBackgroundImage();
        }

        foreach (var reward in Rewards)
        {
            reward.Icon.ClearAndShowBaseBackgroundImage();
        }

        StageNameLabel.text = GameInstance.Instance.StageNameScenarioLangSpec.FindByName(targetStageSpec.UiStageNameId);

        RecommendPowerValueLabel.text = "TEMP " + targetStageSpec.StageIndex;
        // Replaces the tip text set in Init each time a stage is picked.
        TipTextLabel.text = "MUST BE INCLUDED : " + StageNameLabel.text;

        //-- Enemy generation --//
        var enemyList = StageSpecManager.GetEnemies(targetStageSpec);
        // Enemies beyond the slot count are dropped: five enemies with four slots show the first
        // four.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (i >= Enemies.Length)break;
            var heroData = new HeroData(enemyList[i], null);
            // An enemy's level is the stage level plus its modifier: stage level 20 with LevelMod
            // -2 gives 18.
            heroData.CurrentLevel = targetStageSpec.StageLevel + enemyList[i].LevelMod;
            Enemies[i].Icon.UpdateFrom(heroData);
        }

        var rewardList = ScenarioDungeonStageSpecManager.GetRewards(targetStageSpec);
        for (int i = 0; i < rewardList.Count; i++)
        {
            if (i >= Rewards.Length) break;
            Rewards[i].Icon.UpdateFrom(rewardList[i]);
            // Reward icons are display only and ignore taps.
            Rewards[i].Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        }
    }

    private void RefreshStages()
    {
        var stageList = GameInstance.Instance.ScenarioDungeonStageSpec.GetStageList(dungeonIndex, difficultyControl.SelectedDifficulty);
        // On a difficulty switch the previous stage is kept only if the new list contains it,
        // otherwise the first stage is taken; with an empty list the previous target stays.
        if (stageList.Any() && !stageList.Contains(targetStageSpec))
        {
            targetStageSpec = stageList.First();
        }

        StageListController.AddListContents(stageList, targetStageSpec, ListItemClicked);

        if (StageListController.HasContents)
        {
            StageEmptyLabel.text = string.Empty;
        }
        else
        {
            StageEmptyLabel.text = ConstString.UI_ScenarioDungeonEmptyStages;
        }

        // Called even when the list is empty, so the info panel then still shows the previous
        // target stage.
        ListItemClicked(targetStageSpec);
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(ConstString.UI_TitleScenarioDungeon, "Battle_Scenario");
    }

    public void BattleReadyButtonClicked()
    {
        UIWinPopUpDungeonPartySelection.Create(targetStageSpec, false);
    }

    public void BattleReadyButtonClickedForTutorial()
    {
        UIWinPopUpDungeonPartySelection.Create(targetStageSpec, true);
    }

    private void ListItemClicked(ScenarioDungeonStageSpec stageSpec)
    {
        targetStageSpec = stageSpec;

        InitializeInfo();

        // Every row gets the picked stage so it can update its own display.
        StageListController.ListContents.ForEachListItem((baseItem) =>
        {
            var row = baseItem as UiWinPopUpScenarioStageListItem;
            if (row != null)
            {
                row.Refresh(stageSpec);
                return true;
            }

            return false;
        });
    }
}
