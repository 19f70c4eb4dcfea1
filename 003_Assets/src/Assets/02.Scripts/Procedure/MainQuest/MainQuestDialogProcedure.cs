using Inn.Network.API.Definitions.Spec;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainQuestDialogProcedure
{
    /// <summary>
    /// 해당 미션 타입의 대화문 불러오기
    /// </summary>
    /// <param name="spec"></param>
    /// <param name="type"></param>
    public static UiWinStoryPlayer ShowDialog(MainQuestSpec spec, MainQuestDescType type, bool needToStop = false, Action callbackAfterClosed = null)
    {
        var mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;

        if (type != MainQuestDescType.EndingStart && type != MainQuestDescType.Complete && mainQuestDataManager.CurrentInstanceID == 0)
        {
            return null;
        }

        //스토리 스크립트 리스트 불러오기
        var scriptName = mainQuestDataManager.FindStoryScriptName(spec, type);
        if (type == MainQuestDescType.CommissionStart || type == MainQuestDescType.CommissionContinue || type == MainQuestDescType.ComissionPending)
        {
            needToStop = true;
        }
        // Only an empty name skips the story player. A null name goes into GetScriptList.
        if (scriptName != string.Empty)
        {
            
            var scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList(scriptName, StoryEntryPoint.Beginning);
            //스토리 스크립트 리스트가 비어있지 않을 때 스토리 플레이어 열기
            return UiWinStoryPlayer.Create(scriptList, callbackAfterClosed, needToStop: needToStop,isEffect:true);
        }
        else if(callbackAfterClosed != null)
        {
            callbackAfterClosed();
        }
        return null;
    }

    /// <summary>
    /// 시나리오 던전에서 미션이 필요한 대화가 열려야할 경우 타입과 해당 지역 이름을 입력해 호출할 수 있습니다.
    /// 해당 지역에서 해금되어야 하는 대화가 해금되지 않도록 방지합니다.
    /// </summary>
    /// <param name="type"></param>
    /// <param name="dungeonUniqueName"></param>
    public static UiWinStoryPlayer ShowDialogInScenarioDungeon(MainQuestDescType type, string dungeonUniqueName)
    {
        var mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        var mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        if (mainQuestDataManager.CurrentInstanceID == 0)
        {
            return null;
        }
        if(mainQuestSpec.RequestType == PubRequestType.Exploration)
        {
            if(mainQuestSpec.ActingSpec.MissionType == PubRareRequestMissionType.BattleSpecific)
            {
                if(mainQuestSpec.ActingSpec.MissionTarget == dungeonUniqueName)
                {
                    return ShowDialog(mainQuestSpec, type);
                }
            }
        }
        return null;

    }
}
