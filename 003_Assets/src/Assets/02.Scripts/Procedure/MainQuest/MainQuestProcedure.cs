/*
 * Advances the current main quest's progress in response to game events. Each UpdateQuestProgress
 * overload reads the current spec and instance ID from MainQuestDataManager and returns if either
 * is missing. It uses the acting spec for Exploration quests or the quest-item spec for
 * MainQuestItem quests. It counts the event only when the spec's mission type, and where needed
 * its target, match. Progress is capped at ClearConditionNum, reaching the goal pushes a
 * request-clear system message, and the inn menu's quest info panel is reinitialized afterwards.
 * CheckBaseCommission handles Collection quests by comparing inventory totals with the required
 * amounts.
 */
using System;
using System.Collections.Generic;
using Hexa.NetworkModule.API;
using Hexa.NetworkModule.API.Client;
using Inn.Network.API.Definitions.Spec;
using Assets._02.Scripts.Instruction;
using Assets._02.Scripts.InnCustomizing.FloorReinforces;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.PacketInfo;

public class MainQuestProcedure
{
    //스테이지를 진행했을 때
    public static void UpdateQuestProgress(StageSpec stageSpec)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        // An instance ID of 0 means no active quest instance, and every overload returns early for
        // it.
        long InstanceID = mainQuestDataManager.CurrentInstanceID;
        PubActingRequestSpec spec = null;
        if(mainQuestSpec == null || InstanceID == 0)
        {
            return;
        }
        // Other request types leave spec null and the method returns, so Collection quests never
        // progress through these overloads.
        switch(mainQuestSpec.RequestType)
        {
            case PubRequestType.Exploration:
                spec = mainQuestSpec.ActingSpec;
                break;
            case PubRequestType.MainQuestItem:
                spec = mainQuestSpec.QuestItemRequestSpec;
                break;
        }
        if(spec == null)
        {
            return;
        }
        // needUpdate is cleared only when this call actually increments progress, so the clear
        // message below fires on the step that reaches the goal, not on later matching stages.
        bool needUpdate = true;
        switch(spec.MissionType)
        {
            //특정 전투 시 성공
            case PubRareRequestMissionType.BattleSpecific:
                // Only the stage whose UniqueName equals MissionTarget counts.
                if(stageSpec.UniqueName == spec.MissionTarget)
                {
                    if(mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
                    {
                        needUpdate = false;
                        mainQuestDataManager.IncreaseCurrentProgress();
                    }
                }
                break;
            //전투 전체 개수로 성공
            case PubRareRequestMissionType.BattleNumber:
                // BattleNumber counts any Stage3-type stage and DefeatBoss any Stage5-type stage;
                // neither checks MissionTarget.
                if (stageSpec.Type == StageType.Stage3)
                {
                    if (mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
                    {
                        needUpdate = false;
                        mainQuestDataManager.IncreaseCurrentProgress();
                    }
                }
                break;
            //특정 보스 토벌
            case PubRareRequestMissionType.DefeatBoss:
                if (stageSpec.Type == StageType.Stage5)
                {
                    if (mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
                    {
                        needUpdate = false;
                        mainQuestDataManager.IncreaseCurrentProgress();
                    }
                }
                break;
        }
        // Example: ClearConditionNum 3 and progress 2. This stage raises progress to 3, needUpdate
        // is false, and the message is pushed. A fourth matching stage leaves progress at 3 and
        // pushes nothing.
        if(!needUpdate && mainQuestDataManager.CurrentProgress == spec.ClearConditionNum)
        {
            UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
        }

        // The quest info panel is reinitialized even when the stage matched nothing.
        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }

    //지역을 획득했을 때
    public static void UpdateQuestProgress(ExplorationSpec expSpec)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        long InstanceID = mainQuestDataManager.CurrentInstanceID;
        PubActingRequestSpec spec = null;
        if (mainQuestSpec == null || InstanceID == 0)
        {
            return;
        }
        switch (mainQuestSpec.RequestType)
        {
            case PubRequestType.Exploration:
                spec = mainQuestSpec.ActingSpec;
                break;
            case PubRequestType.MainQuestItem:
                spec = mainQuestSpec.QuestItemRequestSpec;
                break;
        }
        if (spec == null)
        {
            return;
        }
        if(spec.MissionType == PubRareRequestMissionType.DeclearExploration)
        {
            // Only the last two decimal digits of UniqueIndex are compared with MissionTarget
            // parsed as an integer; for example, UniqueIndex 305 matches target "5" because 305 %
            // 100 is 5.
            if(expSpec.UniqueIndex % 100 == Convert.ToInt32(spec.MissionTarget))
            {
                if (mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
                {
                    mainQuestDataManager.IncreaseCurrentProgress();
                }
                // Unlike the stage overload, this check runs whether or not progress just rose, so
                // an already-met goal pushes the message again on each matching region.
                if (mainQuestDataManager.CurrentProgress == spec.ClearConditionNum)
                {
                    UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
                }
            }
        }
        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }

    //다른 성공조건으로 갱신했을 때
    public static void UpdateQuestProgress(PubRareRequestMissionType type)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        long InstanceID = mainQuestDataManager.CurrentInstanceID;
        PubActingRequestSpec spec = null;
        if (mainQuestSpec == null || InstanceID == 0)
        {
            return;
        }
        switch (mainQuestSpec.RequestType)
        {
            case PubRequestType.Exploration:
                spec = mainQuestSpec.ActingSpec;
                break;
            case PubRequestType.MainQuestItem:
                spec = mainQuestSpec.QuestItemRequestSpec;
                break;
        }
        if (spec == null)
        {
            return;
        }

        // Only Complicated-play specs count these generic events, and the mission type must match
        // exactly.
        if (spec.PlayType == PubRareRequestPlayType.Complicated && spec.MissionType == type)
        {
            //퀘스트 달성 정보 업데이트
            if (mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
            {
                // Progress is raised by one only while it is below ClearConditionNum, so this
                // increment never passes the goal.
                mainQuestDataManager.IncreaseCurrentProgress();
            }
            //데이터 업데이트 후 완료되었을 시 시스템 메시지 넣기
            if (mainQuestDataManager.CurrentProgress == spec.ClearConditionNum)
            {
                UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
            }
        }


        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }

    //조건을 다른 데이터로 갱신할 때
    public static void UpdateQuestProgress(PubRareRequestMissionType type, string workName)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        long InstanceID = mainQuestDataManager.CurrentInstanceID;
        PubActingRequestSpec spec = null;
        if (mainQuestSpec == null || InstanceID == 0)
        {
            return;
        }
        switch (mainQuestSpec.RequestType)
        {
            case PubRequestType.Exploration:
                spec = mainQuestSpec.ActingSpec;
                break;
            case PubRequestType.MainQuestItem:
                spec = mainQuestSpec.QuestItemRequestSpec;
                break;
        }
        if (spec == null)
        {
            return;
        }

        // Same as the previous overload, except that MissionTarget must also equal workName.
        if (spec.PlayType == PubRareRequestPlayType.Complicated && spec.MissionType == type && spec.MissionTarget == workName)
        {
            //퀘스트 달성 정보 업데이트
            if (mainQuestDataManager.CurrentProgress < spec.ClearConditionNum)
            {
                mainQuestDataManager.IncreaseCurrentProgress();
            }
            //데이터 업데이트 후 완료되었을 시 시스템 메시지 넣기
            if (mainQuestDataManager.CurrentProgress == spec.ClearConditionNum)
            {
                UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
            }
        }

        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }

    //시설층 갯수를 갱신할 때
    public static void UpdateQuestProgress(LevelType levelType)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        long InstanceID = mainQuestDataManager.CurrentInstanceID;
        PubActingRequestSpec spec = null;
        if (mainQuestSpec == null || InstanceID == 0)
        {
            return;
        }
        switch (mainQuestSpec.RequestType)
        {
            case PubRequestType.Exploration:
                spec = mainQuestSpec.ActingSpec;
                break;
            case PubRequestType.MainQuestItem:
                spec = mainQuestSpec.QuestItemRequestSpec;
                break;
        }
        if (spec == null)
        {
            return;
        }
        if (spec.MissionType == PubRareRequestMissionType.ActiavateFloor)
        {
            // With "All", progress is set to the lowest floor level in the tavern; otherwise it is
            // set to the named level's current Level. In both cases the value is set, not
            // incremented.
            if (spec.MissionTarget == "All")
            {
                mainQuestDataManager.SetCurrentProgress(FloorReinforce.GetMinFloorLevelOfTavern());
            }
            else
            {
                // MissionTarget must be a LevelType name, because Enum.Parse throws on an unknown
                // one. Progress changes only when the updated levelType is that named level, and
                // FindLevel must return it.
                var level = (LevelType)Enum.Parse(typeof(LevelType), spec.MissionTarget);
                if (level == levelType)
                {
                    mainQuestDataManager.SetCurrentProgress(GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType).Level);
                }
            }

            //데이터 업데이트 후 완료되었을 시 시스템 메시지 넣기
            if (mainQuestDataManager.CurrentProgress >= spec.ClearConditionNum)
            {
                UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
            }
        }

        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }

    /// <summary>
    /// 제출할 아이템의 인덱스 값을 통해 의뢰 클리어 조건이 충족됬는지 확인하는 메서드
    /// </summary>
    /// <param name="baseItemIndex"></param>
    /// <param name="stackCount"></param>
    public static void CheckBaseCommission(int baseItemIndex, int stackCount)
    {
        // Runs for a Collection request when baseItemIndex is counted with stackCount; it pushes
        // the clear message only when this stack is what makes every required amount met.
        if (GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentInstanceID == 0)
        {
            return;
        }

        MainQuestSpec mainQuestSpec = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentQuestSpec;
        if (mainQuestSpec == null)
        {
            return;
        }
        if (mainQuestSpec.RequestType != PubRequestType.Collection)
        {
            return;
        }
        bool containNotUse = false;
        PubCollectingRequestSpec spec = mainQuestSpec.CollectingSpec;
        // Returns unless baseItemIndex is one of the requested items.
        if (!spec.ItemID.Exists(x => x == baseItemIndex))
        {
            return;
        }
        List<int> itemIndex = new List<int>();
        List<int> itemNum = new List<int>();
        // checkNum holds the required amount for baseItemIndex, and the last entry wins if ItemID
        // repeats. ItemID and Number are read at the same index, so Number must be at least as
        // long as ItemID.
        int checkNum = -1;
        for (int i = 0; i < spec.ItemID.Count; i++)
        {
            if (spec.ItemID[i] == baseItemIndex)
            {
                checkNum = spec.Number[i];
            }
            itemIndex.Add(spec.ItemID[i]);
            itemNum.Add(spec.Number[i]);
        }
        // A required amount below 1, or no amount found, throws InvalidOperationException.
        if (checkNum < 1)
        {
            throw new InvalidOperationException();
        }
        // containNotUse becomes true at the first requested item whose inventory total is below
        // its required amount.
        for (int i = 0; i < itemIndex.Count; i++)
        {
            int itemNum2 = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(itemIndex[i]);
            if (itemNum2 < itemNum[i])
            {
                containNotUse = true;
                break;
            }
        }
        if (!containNotUse)
        {
            // Subtracting stackCount gives the count without this stack; if that already meets the
            // requirement, the method returns and skips the panel refresh. Example: need 5, total
            // 6, stackCount 2 gives 4, so the message is pushed; with stackCount 1 it gives 5, so
            // the method returns.
            int num = GameInstance.Instance.PlayerData.InventoryData.GetMiscItemTotalCount(baseItemIndex) - stackCount;
            if (num >= checkNum)
            {
                return;
            }
            UiSysMsgRequestClear.CreateAndPushMessage(mainQuestSpec);
        }
        else
        {
            // While some item is still short, the pub request new-icon flag is set instead of a
            // message.
            GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
        }
        MenuPanel.Instance.InnMenuController.QuestInfo.Init();
    }
}
