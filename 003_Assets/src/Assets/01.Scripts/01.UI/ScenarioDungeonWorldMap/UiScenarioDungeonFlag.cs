/*
 * Drives one dungeon marker on the scenario world map. Init resolves the dungeon's first
 * Normal-difficulty stage and swaps the opened and closed icons. A click then either opens the
 * stage selection popup or explains why the area is sealed. Openness is not cached: isOpened asks
 * the stage clear manager each time it is read, so Init and a later click can see different
 * answers if clear data changes between them. Init must run before any click, because the click
 * handler and isOpened both read firstStageSpec, which stays null until Init sets it.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiScenarioDungeonFlag : MonoBehaviour
{
    public GameObject OpenedIcon;

    public GameObject ClosedIcon;

    /// <summary>
    /// Set in the inspector; it selects which dungeon's stage list Init loads.
    /// </summary>
    public int DungeonIndex;

    private ScenarioDungeonStageSpec firstStageSpec;

    public void Init()
    {
        List<ScenarioDungeonStageSpec> stages = GameInstance.Instance.ScenarioDungeonStageSpec.GetStageList(this.DungeonIndex, DifficultyType.Normal);
        // The first entry of the Normal list is treated as the dungeon's entry stage; an empty
        // list throws here.
        this.firstStageSpec = stages[0];
        if (isOpened)
        {
            OpenedIcon.SetActive(true);
            ClosedIcon.SetActive(false);
        }
        else
        {
            OpenedIcon.SetActive(false);
            ClosedIcon.SetActive(true);
        }
    }

    public void OnDungeonFlagClicked()
    {
        // Looked up before the branch because both paths fall back from it to firstStageSpec when
        // it is null. That includes a stored stage that is not a ScenarioDungeonStageSpec, which
        // the as-cast turns into null.
        var recentlyEnteredStage = GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.GetRecentlyEnteredScenarioDungeon(firstStageSpec.DungeonIndex) as ScenarioDungeonStageSpec;
        if (isOpened == false)
        {
            if(recentlyEnteredStage == null)
            {
                recentlyEnteredStage = firstStageSpec;
            }
            var mainQuestList = GameInstance.Instance.MainQuestSpecManager.AllSpecs.FindAll(x => x.OpenContentType == MainQuestOpenContentType.Stage);
            MainQuestSpec questObj = null;
            // Keeps the quest whose unlocked stage has the smallest StageIndex still above the
            // reference stage's. Example: with reference StageIndex 3 and quests unlocking stages
            // 5, 4 and 7, stage 5 is taken first, 4 replaces it, and 7 is skipped, so the quest
            // for stage 4 wins.
            for(int i = 0; i < mainQuestList.Count; i++)
            {
                var mainQuest = mainQuestList[i];
                var uiStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(mainQuest.OpenContentValue);
                if(uiStageSpec.StageIndex > recentlyEnteredStage.StageIndex)
                {
                    if(questObj == null)
                    {
                        questObj = mainQuest;
                    }
                    else
                    {
                        var currentUiSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(questObj.OpenContentValue);
                        if(currentUiSpec.StageIndex > uiStageSpec.StageIndex)
                        {
                            questObj = mainQuest;
                        }
                    }
                }
            }
            
            if (questObj != null)
            {
                string msg = string.Empty;
                // A condition other than QuestStart or QuestComplete leaves msg empty, and the
                // notification gets an empty message.
                if(questObj.TypeOpenCondition == MainQuestOpenCondition.QuestStart)
                {
                    msg = string.Format(ConstString.UI_StageUnlockRequireStartQuestMsg, questObj.Id, GameInstance.Instance.PubRequestTitleLang.FindByName(questObj.UiNameID));
                }
                else if(questObj.TypeOpenCondition == MainQuestOpenCondition.QuestComplete)
                {
                    msg = string.Format(ConstString.UI_StageUnlockRequireCompleteQuestMsg, questObj.Id, GameInstance.Instance.PubRequestTitleLang.FindByName(questObj.UiNameID));
                }
                UiWinSimpleNotification.CreateA1(ConstString.UI_ScenarioDungeon_WorldMapSealedTitle, msg);
            }
            else
            {
                // No main quest unlocks a later stage, so the generic not-opened message is used
                // instead.
                UiWinSimpleNotification.CreateA1(ConstString.UI_ScenarioDungeon_WorldMapSealedTitle, ConstString.UI_NotOpenedAreaMsg);
            }
            
        }
        else
        {
            if (recentlyEnteredStage == null)
            {
                UiWinPopUpScenarioStageSelection.Create(firstStageSpec);
            }
            else
            {
                UiWinPopUpScenarioStageSelection.Create(recentlyEnteredStage);
            }
        }
    }

    private bool isOpened
    {
        get
        {
            return GameInstance.Instance.StageClearInfoManager.IsOpened(firstStageSpec);
        }
    }
}
