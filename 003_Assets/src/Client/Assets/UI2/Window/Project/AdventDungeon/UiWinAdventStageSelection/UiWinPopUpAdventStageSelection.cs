/*
 * Lists the stages of one advent dungeon. Create pushes the window and calls Init with the dungeon
 * index. Init reads the current advent spec, uses the dungeon's first stage for the title, and
 * shows the player's advent points, the dungeon countdown and achievements. It then passes the
 * opened stages to the list controller. The reward list button is blocked while the remaining-time
 * control reports the advent as inactive.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public class UiWinPopUpAdventStageSelection : UiWindow
{
    public UiWinPopUpAdventStageListController StageListController;
    public AdventDungeonAchievementControl AchievementControl;
    public AdventRemainTimeControl RemainTimeControl;
    public UILabel DungeonTitleLabel;
    public UILabel RewardListButtonLabel;
    public UILabel AdventPointTextLabel;
    public UILabel AdventPointValueLabel;

    private AdventSpec adventSpec;
    private AdventDungeonStageSpec firstStageSpec;
    private int dungeonIndex;

    public static UiWinPopUpAdventStageSelection Create(int index)
    {
        UiWinPopUpAdventStageSelection window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/WinAdventDungeonStageSelection") as UiWinPopUpAdventStageSelection;

        window.Init(index);
        window.Show();

        return window;
    }

    public void Init(int index)
    {
        this.dungeonIndex = index;
        this.adventSpec = GameInstance.Instance.AdventSpecManager.CurrentSpec;
        // The first stage of this dungeon in the current advent provides the dungeon name for the
        // title.
        this.firstStageSpec = GameInstance.Instance.AdventDungeonStageSpec.FindFirstAdventDungeonStage(this.adventSpec.UniqueID, this.dungeonIndex);

        this.DungeonTitleLabel.text = GameInstance.Instance.LocationNameLangSpec.FindByName(this.firstStageSpec.DungeonUiNameId);
        this.RewardListButtonLabel.text = ConstString.UI_Pvp_RewardList;
        this.AdventPointTextLabel.text = ConstString.AdventPoint;
        // The custom format adds group separators and keeps at least one digit, so 1234567 shows
        // "1,234,567" and 0 shows "0".
        this.AdventPointValueLabel.text = string.Format("{0:###,###,###,##0}", GameInstance.Instance.PlayerData.AccountData.AdventPoint);
        this.RemainTimeControl.Init(GameInstance.Instance.AdventSpecManager.FinishDungeonTime);
        this.AchievementControl.Init();

        // The list controller checks IsOpened again, so the stages passed here and the rows it
        // builds are the same set.
        this.StageListController.AddListContents(AvailableStages);
    }

    /// <summary>
    /// Builds a new list on every read. It keeps the current advent's stages that belong to this
    /// dungeon index and are opened.
    /// </summary>
    List<StageSpec> AvailableStages
    {
        get
        {
            List<StageSpec> result = new List<StageSpec>();
            var adventDungeonStageList = GameInstance.Instance.AdventDungeonStageSpec.CurrentAdventAllStageSpecs.FindAll(x => x.DungeonIndex == this.dungeonIndex);

            foreach (var spec in adventDungeonStageList)
            {
                if (GameInstance.Instance.StageClearInfoManager.IsOpened(spec))
                {
                    result.Add(spec);
                }
            }

            return result;
        }
    }

    public void OnRewardListButtonClicked()
    {
        // Shows a notice instead of the reward list while the advent is not active.
        if (this.RemainTimeControl.AdventIsNotActive == true)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_AdventDungeonNotOpenedMsg);
            return;
        }

        UIWinPopUpAdventDungeonRewards.Create();
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(ConstString.UI_TitleAdventDungeon, "Battle_Advent");
    }
}
