/*
 * Shows how much of a chapter is done and what finishing it pays. Init counts how many of the
 * given stages the clear-info manager reports as cleared, then sets the progress bar and a
 * percentage label from that ratio. When every stage is cleared it shows the fulfilled text and
 * hides the reward icon. Otherwise InitRewardItem takes the first stage's dungeon index and
 * difficulty, finds the matching chapter-clear quest, and shows its gem amount on the icon.
 * GetMissionType turns the difficulty into the quest mission type used in that search.
 */
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScenarioDungeonAchievementControl : MonoBehaviour {
    public UIProgressBar ProgressBar;
    public UILabel PercentageLabel;
    public StandardIconDefaultHolder AchievementReward;
    public UILabel AchievedLabel;
    
	public void Init( List<ScenarioDungeonStageSpec> stages )
	{
        int totalStageCount = stages.Count;
        // With an empty list both counts are 0, so the fulfilled branch runs and stages[0] is
        // never read.
        int clearedStageCount = 0;
        for ( int i = 0; i < stages.Count; i++ )
        {
            if ( GameInstance.Instance.StageClearInfoManager.IsCleared( stages[i] ) )
                clearedStageCount++;
        }

        // Both values are cast to float so the division keeps its fraction. For example, 3 of 8
        // cleared gives 0.375, which becomes the label "37%".
        float fillAmount = (float)clearedStageCount / (float)totalStageCount;
        ProgressBar.value = fillAmount;
        float percentage = fillAmount * 100f;
        // The cast truncates, so 7 of 8 (87.5) shows "87%". The label reads 100% only when every
        // stage is cleared.
        int intPercentage = (int)percentage;
        PercentageLabel.text = intPercentage.ToString() + "%";

        if ( clearedStageCount == totalStageCount )
        {
            AchievedLabel.text = ConstString.UI_ScenarioChapterClearAchievementFulfilled;
            AchievementReward.Icon.gameObject.SetActive( false );
        }
        else
        {
            AchievedLabel.text = string.Empty;
            AchievementReward.Icon.gameObject.SetActive( true );
            // Only the first stage picks the quest, through its DungeonIndex and Difficulty.
            InitRewardItem( stages[0] );
        }
	}
    
    void InitRewardItem( ScenarioDungeonStageSpec spec )
    {
        QuestSpec[] specs = GameInstance.Instance.QuestSpecManager.GetAllChapterClearmissionSpecs();
        QuestSpec.MissionTypes missionType = GetMissionType( spec );
        int clearValue = spec.DungeonIndex;
        // The first quest whose ClearValue equals the dungeon index and whose mission type matches
        // the difficulty is used.
        QuestSpec targetSpec = specs.FirstOrDefault( x => x.ClearValue == clearValue && x.MissionType == missionType );
        if ( targetSpec == null ) {
            LoggerLT.Error( "No such stagespec for chapter clear quest" );
            return;
        }

        // Only Money rewards are drawn, as a gem count. Any other type logs an error and leaves
        // the icon active but not updated.
        if ( targetSpec.RewardType == QuestSpec.RewardTypes.Money ) {
            AchievementReward.Icon.SetItemCountLocationType( ItemCountShowLocationType.CenterBottom );
            AchievementReward.Icon.OtherItemIconControl.UpdateFromGem( targetSpec.RewardAmount );
        }
        else {
            LoggerLT.Error( "chapter clear quest reward must be gem" );
            return;
        }
        
    }

    /// <summary>
    /// Easy and any difficulty not listed both map to ScenarioChapterClear.
    /// </summary>
    QuestSpec.MissionTypes GetMissionType( ScenarioDungeonStageSpec spec )
    {
        switch ( spec.Difficulty )
        {
            case DifficultyType.Easy: return QuestSpec.MissionTypes.ScenarioChapterClear;
            case DifficultyType.Normal: return QuestSpec.MissionTypes.ScenarioChapterClear2;
            case DifficultyType.Hard: return QuestSpec.MissionTypes.ScenarioChapterClear3;
            default: return QuestSpec.MissionTypes.ScenarioChapterClear;
        }
    }
}
