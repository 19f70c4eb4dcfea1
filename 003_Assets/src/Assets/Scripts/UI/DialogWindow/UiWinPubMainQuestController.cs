/*
 * Drives the main quest panel inside the pub window: it shows the current main quest, lets the
 * player start it, and lets them complete it once its clear condition holds. Init decides between
 * the all-cleared view, a locked view with gray buttons, and the active view built by
 * InitializeUIItems. The gray button sprite also works as the disabled flag, which the detail and
 * start handlers check before acting. Starting and completing go through MainQuestDataManager, and
 * their callbacks refresh the menu's quest info. Completing moves to the next quest id and runs
 * Init again, while Playing quests close the pub and set up the emergency controller, possibly
 * with monster spawning.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// Quest panel; Window must point at the owning pub window, which is closed when a Playing quest
/// starts.
/// </summary>
public class UiWinPubMainQuestController : MonoBehaviour
{
    public UILabel StoryNumberLabel;
    public GameObject NotClearedArea;
    public GameObject AllClearedArea;
    public UILabel AllClearedLabel;

    public UILabel QuestTitle;
    public UILabel QuestSimpleExplain;
    public UILabel QuestClearCondition;

    public GameObject QuestClearConditionArea;

    //Button
    public GameObject DetailViewButton;
    public GameObject StartButton;
    public GameObject CompleteButton;

    public UILabel DetailViewButtonLabel;
    public UILabel StartButtonLabel;
    public UILabel CompleteButtonLabel;

    public UISprite DetailViewButtonSprite;
    public UISprite StartButtonSprite;
    public UiWinPub Window;

    /// <summary>
    /// Quest being shown; null means every main quest is cleared.
    /// </summary>
    MainQuestSpec spec;
    public MainQuestSpec QuestSpec
    {
        get
        {
            return spec;
        }
    }

    /// <summary>
    /// Whether MainQuestDataManager reports the quest as activated; when false the panel is shown
    /// locked.
    /// </summary>
    bool isActivated = false;
    /// <summary>
    /// Minimum number of idle hired heroes needed to start a quest; static, so it is shared by
    /// every instance.
    /// </summary>
    public static int HeroCountRequirement = 1;

    /// <summary>
    /// Set in Init; the completion check and the button handlers read CurrentInstanceID and
    /// CurrentProgress through it.
    /// </summary>
    MainQuestDataManager dataManager;

    /// <summary>
    /// Defaults to the not-cleared view; Init switches to the all-cleared view when it gets no
    /// quest.
    /// </summary>
    private void Awake()
    {
        AllClearedArea.SetActive(false);
        NotClearedArea.SetActive(true);
        DetailViewButtonLabel.text = ConstString.UI_PubCommissionDetailView;
        StartButtonLabel.text = ConstString.UI_MainQuestReceive;
        CompleteButtonLabel.text = ConstString.UI_PubCommissionGetReward;
        AllClearedLabel.text = ConstString.UI_MainQuestAllClearedMsg;
        StoryNumberLabel.text = ConstString.UI_MainQuestTitle;
    }

    /// <summary>
    /// Can be called again after completion with the next quest, so it resets whatever parts of the
    /// view it touches.
    /// </summary>
    public void Init(MainQuestSpec s)
    {
        spec = s;
        dataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;

        // No quest left: only the all-cleared area is shown and nothing else is set up.
        if (null == spec)
        {
            AllClearedArea.SetActive(true);
            NotClearedArea.SetActive(false);
            return;
        }

        // InitializeUIItems runs first even for a locked quest; the locked branch below then
        // overwrites the explain text, hides the condition and grays the buttons.
        isActivated = dataManager.IsActivated(spec);

        InitializeUIItems();

        // Locked quest: what the view shows depends on AppearType, and both buttons get the gray
        // sprite that the click handlers treat as disabled.
        if (!isActivated)
        {
            switch (spec.AppearType)
            {
            case PubRequestAppearType.Immediately:
                break;
                // For quests that unlock on reaching a stage, the explain text is replaced with
                // the open condition from RequestConditionStringMaker.
                case PubRequestAppearType.ReachStage:
                    {
                        string openCondition = GameInstance.Instance.StageNameScenarioLangSpec.FindByName(this.spec.RequestLevel);
                        this.QuestSimpleExplain.text = RequestConditionStringMaker.GetOpenCondition(spec);
                        break;
                    }
                // Any appear type other than Immediately or ReachStage throws
                // NotSupportedException, so adding a type requires a new case here.
                default:
                    throw new System.NotSupportedException();
            }

            QuestClearConditionArea.SetActive(false);
            // These sprite names are checked by OnDetailViewButtonClicked and OnStartButtonClicked
            // to ignore clicks.
            DetailViewButtonSprite.spriteName = "ui_img_button_gray";
            StartButtonSprite.spriteName = "ui_img_button_gray";
            return;
        }
    }

    /// <summary>
    /// Fills the title, short explanation and clear condition, restores the active button sprites,
    /// and chooses between the start and complete buttons.
    /// </summary>
    private void InitializeUIItems()
    {
        QuestTitle.text = string.Format(ConstString.UI_MainStoryNameFormat, spec.Id);
        QuestSimpleExplain.text = GameInstance.Instance.PubRequestTitleLang.FindByName(spec.UiNameID);
        QuestClearConditionArea.SetActive(true);
        DetailViewButtonSprite.spriteName = "ui_img_button_divide2";
        StartButtonSprite.spriteName = "ui_img_button_divide";

        UpdateQuestCondition();

        // CurrentInstanceID 0 means no main quest is in progress, so the start button is offered;
        // otherwise the complete button is shown only when CompleteIsAvailable holds.
        if (dataManager.CurrentInstanceID == 0)
        {
            StartButton.SetActive(true);
            CompleteButton.SetActive(false);
        }
        else
        {
            StartButton.SetActive(false);
            if (this.CompleteIsAvailable)
            {
                CompleteButton.SetActive(true);
            }
            else
            {
                CompleteButton.SetActive(false);
            }
        }
    }

    private void UpdateQuestCondition()
    {
        QuestClearCondition.text = string.Format(ConstString.UI_QuestClearConditionFormat, RequestConditionStringMaker.GetClearCondition(spec));
    }

    /// <summary>
    /// True when the quest's clear condition is met. Request types not listed in the switch always
    /// count as completable.
    /// </summary>
    private bool CompleteIsAvailable
    {
        get
        {
            switch (this.spec.RequestType)
            {
                // ItemID and Number are parallel lists: entry i needs Number[i] of item ItemID[i].
                // Example: ItemID [5, 7], Number [3, 1], with 3 of item 5 and none of item 7 in
                // the inventory gives false at i = 1.
                case PubRequestType.Collecting:
                {
                    for (int i = 0; i < this.spec.CollectingSpec.ItemID.Count; i++)
                    {
                        int itemID = this.spec.CollectingSpec.ItemID[i];
                        int itemCount = this.spec.CollectingSpec.Number[i];

                        int count = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(itemID);
                        if (count < itemCount)
                        {
                            return false;
                        }
                    }
                        break;
                }
                // Acting, Playing and QuestItemRequest all compare the manager's CurrentProgress
                // with their own spec's ClearConditionNum.
                case PubRequestType.Acting:
                {
                    if (this.dataManager.CurrentProgress < spec.ActingSpec.ClearConditionNum)
                    {
                        return false;
                    }
                        break;
                }
                case PubRequestType.Playing:
                {
                    if (this.dataManager.CurrentProgress < spec.PlayingSpec.ClearConditionNum)
                    {
                        return false;
                    }
                        break;
                }
                case PubRequestType.QuestItemRequest:
                {
                    if (this.dataManager.CurrentProgress < spec.QuestItemRequestSpec.ClearConditionNum)
                    {
                        return false;
                    }
                        break;
                }
            }

            // Every check in the matched case passed; a Collecting quest with no items also ends
            // here.
            return true;
        }
    }

    /// <summary>
    /// Refreshes the condition text before opening the detail popup for the current spec.
    /// </summary>
    public void OnDetailViewButtonClicked()
    {
        // The gray sprite set for a locked quest makes this a no-op.
        if (DetailViewButtonSprite.spriteName == "ui_img_button_gray")
            return;

        UpdateQuestCondition();
        UiWinPopUpPubCommisionDetail.Create(spec);
    }

    /// <summary>
    /// Checks the lock sprite and the idle-hero count, then asks for confirmation before starting
    /// the quest.
    /// </summary>
    public void OnStartButtonClicked()
    {
        if (StartButtonSprite.spriteName == "ui_img_button_gray")
            return;

        // Counts hired heroes whose action type includes DoNothing; with the requirement at 1, a
        // single idle hero is enough.
        var freeHeroCount = 0;
        foreach (var hero in GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes)
        {
            if (hero.ActionType.IsActionType(HeroActionType.DoNothing))
                ++freeHeroCount;
        }

        // Not enough idle heroes: a notice is shown and nothing is started.
        if (freeHeroCount < HeroCountRequirement)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_ExplorationInsufficientFreeHero);

            return;
        }

        UpdateQuestCondition();
        // Everything below runs only if the player confirms.
        UiWinSimpleConfirm.CreateB1(ConstString.UI_MainQuestReceivePopupMsg, () =>
            {
                // The start button is hidden at once, before the server call returns.
                StartButton.gameObject.SetActive(false);
                // Runs when StartQuest finishes: refreshes the menu's quest info, then shows the
                // complete button if the condition already holds; otherwise Playing quests take
                // over gameplay.
                GameInstance.Instance.PlayerData.MainQuestDataManager.StartQuest(spec, () =>
                    {
                        MenuPanel.Instance.InnMenuController.QuestInfo.Init();

                        if (this.CompleteIsAvailable)
                        {
                            CompleteButton.SetActive(true);
                        }
                        else
                        {
                            CompleteButton.SetActive(false);
                            // Playing quests are carried out outside the pub: the window closes,
                            // the time scaler is cleared and the emergency controller gets this
                            // quest as a main quest.
                            if (spec.RequestType == PubRequestType.Playing)
                            {
                                this.Window.OnButtonClicked_Base_Close();

                                GameInstance.Instance.TimeScaler.Clear();
                                MainTopPanel.Instance.EmergencyController.Init(this.spec, EmergencyRequestController.QuestType.MainQuest);

                                if (spec.PlayingSpec.MissionType == PubEmergencyRequestMissionType.Defeat)
                                {
                                    var playingSpec = spec.PlayingSpec;

                                    // The spawn coroutine runs on ActorController rather than on
                                    // this component, so it is not tied to the pub window that was
                                    // just closed.
                                    GameInstance.Instance.ActorController.StartCoroutine(EmergencyRequestProcedure
                                                                                         .SpawnMonster(playingSpec
                                                                                                       .TargetName,
                                                                                                       playingSpec
                                                                                                       .SpawnIntervalMin,
                                                                                                       playingSpec
                                                                                                       .SpawnIntervalMax,
                                                                                                       playingSpec
                                                                                                       .SpawnTime,
                                                                                                       EmergencyRequestController
                                                                                                       .QuestType
                                                                                                       .MainQuest));
                                }
                            }
                        }
                    });
            });
    }

    /// <summary>
    /// For Collecting quests the required items are removed from the local inventory before
    /// CompleteQuest is called.
    /// </summary>
    public void OnCompleteButtonClicked()
    {
        // Uses the same parallel ItemID and Number lists as CompleteIsAvailable, removing
        // Number[i] of each ItemID[i].
        if (spec.RequestType == PubRequestType.Collecting)
        {
            for (int i = 0; i < spec.CollectingSpec.ItemID.Count; i++)
            {
                int itemID = spec.CollectingSpec.ItemID[i];
                int itemCount = spec.CollectingSpec.Number[i];
                GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(itemID, itemCount);
            }
        }

        // The callback swaps the buttons back, advances to the next quest and rebuilds the panel.
        GameInstance.Instance.PlayerData.MainQuestDataManager.CompleteQuest(spec, () =>
            {
                CompleteButton.SetActive(false);
                StartButton.SetActive(true);
                // The next quest is looked up with the current Id plus one; if the lookup yields
                // null, Init shows the all-cleared area.
                this.spec = GameInstance.Instance.MainQuestSpecManager.FindQuestByIndex(this.spec.Id+1);
                Init(spec);

                MenuPanel.Instance.InnMenuController.QuestInfo.Init();
            });
    }

    /// <summary>
    /// Tutorial start: unlike OnStartButtonClicked it skips the gray-sprite and idle-hero checks,
    /// and it calls FakeStartQuestForTutorial without waiting for a callback.
    /// </summary>
    public void FakeStartForTutorial()
    {
        UpdateQuestCondition();
        // Everything below runs only if the player confirms.
        UiWinSimpleConfirm.CreateB1(ConstString.UI_MainQuestReceivePopupMsg, () =>
            {
                StartButton.gameObject.SetActive(false);

                // The completion check below runs right after this call, with no server callback
                // in between.
                GameInstance.Instance.PlayerData.MainQuestDataManager.FakeStartQuestForTutorial(spec);
                if (this.CompleteIsAvailable)
                {
                    CompleteButton.SetActive(true);
                }
                else
                {
                    CompleteButton.SetActive(false);
                }

                if (spec.RequestType == PubRequestType.Playing)
                {
                    // Unlike the normal start path, this closes the whole window stack and leaves
                    // the time scaler as it is.
                    MainUiConnector.Instance.WindowStack.CloseAllWindowStack();

                    MainTopPanel.Instance.EmergencyController.Init(this.spec, EmergencyRequestController.QuestType.MainQuest);

                    if (spec.PlayingSpec.MissionType == PubEmergencyRequestMissionType.Defeat)
                    {
                        var playingSpec = spec.PlayingSpec;

                        GameInstance.Instance.ActorController.StartCoroutine(EmergencyRequestProcedure.SpawnMonster(playingSpec.TargetName,
                                                                                                                playingSpec.SpawnIntervalMin,
                                                                                                                playingSpec.SpawnIntervalMax,
                                                                                                                playingSpec.SpawnTime,
                                                                                                                EmergencyRequestController.QuestType.MainQuest));
                    }
                }
            });
    }
}
