/*
 * Shows the preparation popup for the advent event: the current advent quest, what it requires and
 * what it rewards. Create refuses to open unless the advent dungeon status is Progressed. Init
 * reads the current quest from AdventQuestDataManager and fills the labels and timers. It then
 * runs UpdateMaterials, UpdateRewards and UpdateButtonStatus in that order. A BaseQuest lists
 * required items with owned/needed counts. A RareQuest shows a clear-condition text with progress,
 * and its link button sends the player to the place where the mission can be done. The start and
 * reward buttons forward to the data manager.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class UiWinPopUpAdventPrepare : UiWindow
{
    private int currentQuestID;

    private AdventQuestSpec currentSpec;

    /// <summary>
    /// Stays -1 until Init copies the current advent group ID.
    /// </summary>
    private int adventGroupID = -1;

    private LangSpecManager adventLang;

    private int totalQuestNum;

    public UILabel MainTitleLabel;

    public UISprite DungeonSprite;

    public UILabel AdventTips;

    public AdventRemainTimeControl AdventTimeController;

    public AdventQuestAchievementControl AdventProgressController;

    public UILabel EpisodeTitleLabel;

    public UILabel EpisodeStoryLabel;

    public UILabel ClearConditionLabel;

    public System.Collections.Generic.List<StandardIconDefaultHolder> Materials;

    public UILabel RewardTitleLabel;

    public System.Collections.Generic.List<StandardIconDefaultHolder> Rewards;

    public UILabel StartButtonLabel;

    public UILabel RewardButtonLabel;

    public UILabel LinkButtonLabel;

    public GameObject StartButton;

    public GameObject RewardButton;

    public GameObject LinkButton;

    /// <summary>
    /// Returns null and shows a notice when the advent is not in the Progressed state, so callers
    /// must allow for a null window.
    /// </summary>
    public static UiWinPopUpAdventPrepare Create()
    {
        if (GameInstance.Instance.AdventSpecManager.AdventDungeonStatus != AdventStatus.Progressed)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_AdventPrepareNotOpenedMsg);
            return null;
        }

        UiWinPopUpAdventPrepare window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/AdventDungeon/WinPopUpAdventPrepare") as UiWinPopUpAdventPrepare;

        window.Init();
        window.Show();

        return window;
    }

    public void Init()
    {
        this.adventLang = GameInstance.Instance.AdventLang;
        this.totalQuestNum = GameInstance.Instance.AdventQuestSpecManager.LastQuestID(GameInstance.Instance.AdventSpecManager.AdventGroupID);
        this.adventGroupID = GameInstance.Instance.AdventSpecManager.AdventGroupID;

        this.currentQuestID = GameInstance.Instance.PlayerData.AdventQuestDataManager.CurrentQuestIndex;
        this.currentSpec = GameInstance.Instance.PlayerData.AdventQuestDataManager.CurrentSpec;

        this.MainTitleLabel.text = this.adventLang.FindByName(this.currentSpec.UiTitleID);
        this.AdventTips.text = ConstString.UI_PrepareForAdventTip;
        // The remaining-time control counts down to the end of the preparation period.
        this.AdventTimeController.Init(GameInstance.Instance.AdventSpecManager.FinishPrepareTime);
        this.AdventProgressController.Init();

        // The episode title combines the quest ID with the quest's localized name through the
        // format string.
        this.EpisodeTitleLabel.text = string.Format(ConstString.UI_AdventEpisodeFormat, this.currentSpec.QuestID, this.adventLang.FindByName(this.currentSpec.UiNameID));
        this.EpisodeStoryLabel.text = this.adventLang.FindByName(this.currentSpec.RequestDescriptionID);

        this.RewardTitleLabel.text = ConstString.UI_RewardText;
        this.StartButtonLabel.text = ConstString.UI_AdventQuestStartButtonText;
        this.RewardButtonLabel.text = ConstString.UI_GetRewardText;
        this.LinkButtonLabel.text = ConstString.UI_QuestLinkButtonLabel; 

        UpdateMaterials();
        UpdateRewards();
        UpdateButtonStatus();
    }

    /// <summary>
    /// Lays out the requirement area according to the quest type. Other quest types leave it
    /// untouched.
    /// </summary>
    private void UpdateMaterials()
    {
        switch (this.currentSpec.RequestType)
        {
            case AdventQuestType.BaseQuest:
                this.ClearConditionLabel.gameObject.SetActive(false);
                this.LinkButton.SetActive(false);
                // Every material slot is activated and blanked first, so slots beyond the
                // requirement list keep their place in the layout but stay invisible.
                foreach (var material in this.Materials)
                {
                    material.gameObject.SetActive(true);
                    material.Icon.HideAllContentsToMakeInvisibleIcon();
                }

                // ItemID and Num are read as parallel lists, so entry i needs Num[i] items of
                // ItemID[i]. An item with no base spec leaves its slot blank.
                for (int i = 0; i < this.currentSpec.baseSpec.ItemID.Count; i++)
                {
                    var itemId = this.currentSpec.baseSpec.ItemID[i];
                    var count = this.currentSpec.baseSpec.Num[i];
                    var spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemId);

                    if (spec != null)
                    {
                        this.Materials[i].Icon.UpdateFrom(spec, true);
                        var totalCount = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(itemId);

                        // The owned count is capped at the required count for display. Owning 15
                        // of 10 shows "10/10", while owning 3 shows "3/10".
                        if (totalCount > count)
                        {
                            totalCount = count; // 최소값으로 제한
                        }

                        this.Materials[i].Icon.MiscItemIconControl.CountLabel.text = string.Format("{0}/{1}", totalCount, count);
                    }
                }

                break;
            // Rare quests hide all material slots and show a text condition instead. The link
            // button is not touched here, unlike in the BaseQuest case.
            case AdventQuestType.RareQuest:
                this.ClearConditionLabel.gameObject.SetActive(true);

                foreach (var material in this.Materials)
                {
                    material.gameObject.SetActive(false);
                }

                string clearCondition;
                // MissionTarget is read differently per mission type. For ClearDungeon it is a
                // stage name key. For ClearExploration it is converted to an integer exploration
                // index, which throws if it is not numeric. Every other type fills the format with
                // ClearConditionNum.
                switch (this.currentSpec.rareSpec.MissionType)
                {
                    case AdventRareQuestMissionType.ClearDungeon:
                        clearCondition = string.Format(this.adventLang.FindByName(this.currentSpec.rareSpec.ClearConditionDesc),
                            GameInstance.Instance.StageNameScenarioLangSpec.FindByName(this.currentSpec.rareSpec.MissionTarget));
                        break;
                    case AdventRareQuestMissionType.ClearExploration:
                        var explorationIndex = Convert.ToInt32(this.currentSpec.rareSpec.MissionTarget);
                        var spec = GameInstance.Instance.ExplorationSpec.GetSpec(explorationIndex);
                        clearCondition = string.Format(this.adventLang.FindByName(this.currentSpec.rareSpec.ClearConditionDesc),
                            GameInstance.Instance.LocationNameLangSpec.FindByName(spec.UiNameId),
                            GameInstance.Instance.LocationNameLangSpec.FindByName(spec.UiSubNameId)
                        );

                        break;
                    default:
                        clearCondition = string.Format(this.adventLang.FindByName(this.currentSpec.rareSpec.ClearConditionDesc), this.currentSpec.rareSpec.ClearConditionNum);
                        break;
                }

                // Progress is capped at the goal, so progress 7 with a goal of 5 shows "5 / 5",
                // and progress 2 shows "2 / 5".
                this.ClearConditionLabel.text = clearCondition + string.Format("\n{0} / {1}", 
                    GameInstance.Instance.PlayerData.AdventQuestDataManager.CurrentProgress < this.currentSpec.rareSpec.ClearConditionNum ? GameInstance.Instance.PlayerData.AdventQuestDataManager.CurrentProgress : this.currentSpec.rareSpec.ClearConditionNum
                    , this.currentSpec.rareSpec.ClearConditionNum);

                break;
        }
    }

    /// <summary>
    /// Blanks every reward slot, then fills slot i with the i-th base item of the quest's drop set.
    /// Slots past the drop set's item count stay invisible.
    /// </summary>
    private void UpdateRewards()
    {
        var dropSetSpec = GameInstance.Instance.ItemDropSetManager.FindById(this.currentSpec.DropSetId);

        for (int i = 0; i < this.Rewards.Count; i++)
        {
            this.Rewards[i].Icon.HideAllContentsToMakeInvisibleIcon();
        }

        for (int i = 0; i < dropSetSpec.baseItemIdList.Count; i++)
        {
            var spec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(dropSetSpec.baseItemIdList[i]);
            this.Rewards[i].Icon.UpdateFrom(spec, true);
        }
    }

    /// <summary>
    /// This must run after UpdateMaterials because it can override the link button. An index below
    /// 1 shows only Start and hides Link. Any other index shows Reward and leaves Link as
    /// UpdateMaterials set it.
    /// </summary>
    private void UpdateButtonStatus()
    {
        var currentQuestIndex = GameInstance.Instance.PlayerData.AdventQuestDataManager.CurrentQuestIndex;

        if (currentQuestIndex < 1)
        {
            this.StartButton.SetActive(true);
            this.RewardButton.SetActive(false);
            this.LinkButton.SetActive(false);
        }
        else
        {
            this.StartButton.SetActive(false);
            this.RewardButton.SetActive(true);
        }

    }

    /// <summary>
    /// Only forwards to the data manager; this window does not refresh its own buttons here.
    /// </summary>
    public void OnClickStartButton()
    {
        GameInstance.Instance.PlayerData.AdventQuestDataManager.StartQuest();
    }

    /// <summary>
    /// Only forwards to the data manager, like the start button, without refreshing this window.
    /// </summary>
    public void OnClickRewardButton()
    {
        GameInstance.Instance.PlayerData.AdventQuestDataManager.CompleteQuest();
    }

    /// <summary>
    /// Only rare quests have a link target; any other quest type throws InvalidOperationException.
    /// For floor-based missions, the player's level record for that floor is checked first. If it
    /// is missing, a notice names the floor; otherwise all windows are closed and that room opens.
    /// Mission types not listed do nothing.
    /// </summary>
    public void OnClickLinkButton()
    {
        if (this.currentSpec == null)
            return;

        if (this.currentSpec.RequestType != AdventQuestType.RareQuest)
        {
            throw new InvalidOperationException();
        }

        var playerData = GameInstance.Instance.PlayerData;

        switch (this.currentSpec.rareSpec.MissionType)
        {
            case AdventRareQuestMissionType.ProduceItem:
                var alchemyLevel = playerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Alchemy);
                if (alchemyLevel == null)
                {
                    UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_NotAvailableInnFloorMsgFormat, ConstString.UI_MainTitle_Alchemy));
                    break;
                }

                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                UiWinAlchemyRoom.Create();
                break;
            case AdventRareQuestMissionType.PossesionGem:
                var bedroomLevel = playerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.HeadHunt);
                if (bedroomLevel == null)
                {
                    UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_NotAvailableInnFloorMsgFormat, ConstString.UI_MainTitle_Bedroom));
                    break;
                }

                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                UiWinBedroom.Create();
                break;
            case AdventRareQuestMissionType.ReceiveRowlityFood:
                var restaurantLevel = playerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.FoodMarket);
                if (restaurantLevel == null)
                {
                    UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_NotAvailableInnFloorMsgFormat, ConstString.UI_MainTitle_Restaurant));
                    break;
                }

                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                LevelData levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.FoodMarket);

                UiWinRestaurant.Create();
                break;
            // The dungeon link requires the stage to be opened. It switches the main view to the
            // scenario dungeon and opens party selection only if the world map is active after the
            // switch.
            case AdventRareQuestMissionType.ClearDungeon:
                var stageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(this.currentSpec.rareSpec.MissionTarget);

                if (!GameInstance.Instance.StageClearInfoManager.IsOpened(stageSpec))
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_NotAvailableDungeonMsg);
                    break;
                }

                MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.ScenarioDungeon);

                if (MainViewTargetGroupController.Instance.ScenarioDungeonView.WorldMap.gameObject.activeSelf)
                {
                    MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                    UIWinPopUpDungeonPartySelection.Create(stageSpec, false);
                }

                break;
            // The exploration target is looked up by UniqueIndex and must be unlocked. Every spot
            // on every region is then scanned. A matching spot that is Open switches the view,
            // closes the windows and clicks the spot; a matching spot in any other state shows a
            // notice.
            case AdventRareQuestMissionType.ClearExploration:
                var explorationSpec = GameInstance.Instance.ExplorationSpec.GetAllSpecs().Find(x => x.UniqueIndex == Convert.ToInt32(this.currentSpec.rareSpec.MissionTarget));

                if (!GameInstance.Instance.PlayerData.ExplorationRegionDataManager.IsUnlocked(explorationSpec.UniqueIndex))
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_NotAvailableExplorationMsg);
                    break;
                }


                foreach (var spec in MainViewTargetGroupController.Instance.ExplorationView.Map.RegionItems)
                {
                    foreach (var spot in spec.SpotList)
                    {
                        if (spot.targetSpec.UniqueIndex == explorationSpec.UniqueIndex)
                        {
                            if (spot.currentState == UiExplorationRegionSpot.State.Open)
                            {
                                MainViewTargetGroupController.Instance.ChangeViewTo(ScreenType.Exploration);
                                MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
                                spot.OnSpotClicked();
                            }
                            else
                            {
                                UiWinSimpleNotification.CreateA1(ConstString.UI_InExplorationAreaMsg);
                            }
                        }
                    }
                }

                break;
        }
    }
}
