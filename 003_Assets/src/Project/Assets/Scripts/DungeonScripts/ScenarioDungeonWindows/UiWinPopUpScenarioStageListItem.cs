/*
 * Draws one stage row in the scenario stage popup. OnSetItemData stores the Data and calls Init.
 * Init copies the spec, sets the name, shows the background sprites for the locked and checked
 * states, and toggles the main-quest notice icon. Every frame, Update works out the locked state
 * again through IsOpened and the checked state by reference against currentStageSpec, then calls
 * Init. Refresh sets currentStageSpec and calls Init, but takes its locked state from the player's
 * stage data. Clicking a locked row explains which quest blocks it. Clicking an unlocked row shows
 * the check and passes the spec to Data.Action.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;
using UnityEngine;

public class UiWinPopUpScenarioStageListItem : BaseListItem {

    public UILabel StageNameLabel;
    public UISprite ActivatedBackgroundSprite;
    public UISprite SelectedBackgroundSprite;
    public UISprite DeactivatedBackgroundSprite;
    public UISprite CheckedSprite;
    public GameObject MainQuestNotiIcon;
       
    private bool isLocked;
    private bool isChecked;

    /// <summary>
    /// Recomputed on every read. It starts from the stage one index below this row. If a main quest
    /// opens that stage, or that stage's index is 1, it scans the Stage-type main quests in list
    /// order and returns the Id of the first quest whose stage has a higher index. For example, for
    /// row 5 whose stage 4 is opened by a quest, with quests opening stages 3, 6 and 9, it returns
    /// the quest for 6. Otherwise it is -1.
    /// </summary>
    private int LockedByMainQuestID {
        get {
            StageSpec previousSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByIndex( stageSpec.StageIndex - 1 );
            if ( GameInstance.Instance.MainQuestSpecManager.AllSpecs.Exists( x => x.OpenContentValue == previousSpec.UniqueName ) 
                || previousSpec.StageIndex == 1 ) {

                var searchSpecs = GameInstance.Instance.MainQuestSpecManager.AllSpecs.FindAll( x => x.OpenContentType == MainQuestOpenContentType.Stage );
                for ( int i = 0; i < searchSpecs.Count; i++ ) {
                    var questSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName( searchSpecs[i].OpenContentValue );
                    if ( questSpec.StageIndex > previousSpec.StageIndex )
                        return searchSpecs[i].Id;
                }
            }
            return -1;
        }
    }

    Data ConnectedData;

    ScenarioDungeonStageSpec stageSpec;
    ScenarioDungeonStageSpec currentStageSpec;

    public class Data
    {
        public ScenarioDungeonStageSpec StageSpec;
        public bool IsLocked;
        public bool IsChecked;

        public Action<ScenarioDungeonStageSpec> Action;
    }
    public override void OnSetItemData( int index, object obj ) {
        base.OnSetItemData( index, obj );

        ConnectedData = obj as Data;
        if ( ConnectedData == null ) {
            DebugLath.LogError( "Failed to convert to UiWinPopUpScenarioStageListItem.Data" );
            return;
        }
        Init( ConnectedData.IsLocked, ConnectedData.IsChecked );
    }

    void Update()
    {
        isLocked = !GameInstance.Instance.StageClearInfoManager.IsOpened( stageSpec );
        // Compared by reference. currentStageSpec stays null until Refresh, so before then this is
        // false, and the IsChecked given through Data lasts only until the next frame.
        isChecked = ( currentStageSpec == stageSpec );
        Init( isLocked, isChecked );
    }

    void Init( bool locked, bool check )
    {
        // Init reads the spec from ConnectedData, so ConnectedData must be set before Init runs.
        stageSpec = ConnectedData.StageSpec;
        isLocked = locked;
        isChecked = check;

        StageNameLabel.text = StageSpecNameProcedure.FindUiName( stageSpec );

        if ( locked ) {
            this.ActivatedBackgroundSprite.gameObject.SetActive( false );
            this.DeactivatedBackgroundSprite.gameObject.SetActive( true );
        }
        else {
            this.ActivatedBackgroundSprite.gameObject.SetActive( true );
            this.DeactivatedBackgroundSprite.gameObject.SetActive( false );
        }

        // Checked wins over locked: the selected background replaces the activated one. When
        // unchecked, the activated background again follows !locked, as in the block above.
        if (isChecked)
        {
            this.CheckedSprite.gameObject.SetActive(true);
            this.SelectedBackgroundSprite.gameObject.SetActive(true);
            this.ActivatedBackgroundSprite.gameObject.SetActive(false);
        }
        else
        {
            this.CheckedSprite.gameObject.SetActive(false);
            this.SelectedBackgroundSprite.gameObject.SetActive(false);
            this.ActivatedBackgroundSprite.gameObject.SetActive(!locked);
        }

        // The notice is decided separately for each stage, by its UniqueName, for battle
        // stage-clear requests.
        if ( MainQuestNotifyIconChecker.NeedMainQuestNotification( PubRareRequestPlayType.Battle, PubRareRequestMissionType.ScenarioStageClear, stageSpec.UniqueName ) ) {
            MainQuestNotiIcon.SetActive( true );
        }else {
            MainQuestNotiIcon.SetActive( false );
        }
    }

    public void OnClickedItem()
    {
        if ( isLocked ) {
            // Below zero means no gating quest was found, so the generic previous-stage message is
            // shown. The property is computed again on the next line.
            if ( LockedByMainQuestID < 0 ) {
                UiWinSimpleNotification.CreateA1( ConstString.UI_StageUnlockRequirePreviousStage );
            }
            else {
                MainQuestSpec searchQuest = GameInstance.Instance.MainQuestSpecManager.FindQuestByIndex( LockedByMainQuestID );
                // The message is filled with the quest Id and its title, looked up by UiNameID.
                // Open conditions other than Start and Complete show no message.
                if ( searchQuest.TypeOpenCondition == MainQuestOpenCondition.Start ) {
                    UiWinSimpleNotification.CreateA1( string.Format( ConstString.UI_StageUnlockRequireStartQuestMsg, searchQuest.Id, GameInstance.Instance.PubRequestTitleLang.FindByName( searchQuest.UiNameID ) ) );
                }
                else if ( searchQuest.TypeOpenCondition == MainQuestOpenCondition.Complete ) {
                    UiWinSimpleNotification.CreateA1( string.Format( ConstString.UI_StageUnlockRequireCompleteQuestMsg, searchQuest.Id, GameInstance.Instance.PubRequestTitleLang.FindByName( searchQuest.UiNameID ) ) );
                }
            }
            return;
        }

        // Only this row is marked here. The other rows change through Update or Refresh.
        this.CheckedSprite.gameObject.SetActive(true);

        if ( this.ConnectedData.Action != null )
        {
            this.ConnectedData.Action( stageSpec );
        }
    }

    public void Refresh( ScenarioDungeonStageSpec targetSpec ) {
        currentStageSpec = targetSpec;
        // Locking here uses the player data's IsUnlocked, while the next Update switches back to
        // the IsOpened check.
        Init( 
            !GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.IsUnlocked( stageSpec.UniqueName ), 
            ( stageSpec.UniqueName == targetSpec.UniqueName ) );
    }
}
