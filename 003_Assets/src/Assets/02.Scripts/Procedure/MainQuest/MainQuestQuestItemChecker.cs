/*
 * Answers whether using a quest item now would count toward the current MainQuestItem main quest.
 * Each IsUseQuestItem overload returns false when there is no spec, the request type is not
 * MainQuestItem, or there is no active instance. It then checks the quest-item spec's mission type
 * and target, and whether the goal is still unmet.
 */
using Assets._02.Scripts.Instruction;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;

public class MainQuestQuestItemChecker
{
    public static bool IsUseQuestItem(InnManagementSpec spec)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        if (mainQuestSpec == null)
        {
            return false;
        }
        if (mainQuestSpec.RequestType != PubRequestType.MainQuestItem)
        {
            return false;
        }
        PubQuestItemRequestSpec questItemSpec = mainQuestSpec.QuestItemRequestSpec;

        // For floor activation, MissionTarget must parse as a LevelType equal to the spec's floor
        // type, and that floor's current Level, not CurrentProgress, must still be below
        // ClearConditionNum.
        if (mainQuestDataManager.CurrentInstanceID == 0
            || mainQuestSpec.RequestType != PubRequestType.MainQuestItem
            || questItemSpec.MissionType != PubRareRequestMissionType.ActiavateFloor
            || (LevelType)Enum.Parse(typeof(LevelType), questItemSpec.MissionTarget) != spec.FloorLevelType
            || GameInstance.Instance.PlayerData.LevelManager.FindLevel(spec.FloorLevelType).Level >= questItemSpec.ClearConditionNum)
        {
            return false;
        }

        return true;
    }
    public static bool IsUseQuestItem(RestaurantSpec spec)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        if (mainQuestSpec == null)
        {
            return false;
        }
        if (mainQuestSpec.RequestType != PubRequestType.MainQuestItem)
        {
            return false;
        }
        PubQuestItemRequestSpec questItemSpec = mainQuestSpec.QuestItemRequestSpec;

        // OrderDishes accepts any restaurant spec; only the mission type and the remaining
        // progress are checked.
        if (mainQuestDataManager.CurrentInstanceID == 0 
            || mainQuestSpec.RequestType != PubRequestType.MainQuestItem 
            || questItemSpec.MissionType != PubRareRequestMissionType.OrderDishes
            || mainQuestDataManager.CurrentProgress >= questItemSpec.ClearConditionNum)
        {
            return false;
        }

        return true;
    }
    public static bool IsUseQuestItem(PubRareRequestMissionType type, string target)
    {
        MainQuestDataManager mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        MainQuestSpec mainQuestSpec = mainQuestDataManager.CurrentQuestSpec;
        if (mainQuestSpec == null)
        {
            return false;
        }
        if (mainQuestSpec.RequestType != PubRequestType.MainQuestItem)
        {
            return false;
        }
        PubQuestItemRequestSpec spec = mainQuestSpec.QuestItemRequestSpec;

        // Both the mission type and the target must match exactly, and CurrentProgress must still
        // be below ClearConditionNum.
        if (mainQuestDataManager.CurrentInstanceID == 0
            || mainQuestSpec.RequestType != PubRequestType.MainQuestItem
            || spec.MissionType != type
            || spec.MissionTarget != target
            || mainQuestDataManager.CurrentProgress >= spec.ClearConditionNum)
        {
            return false;
        }
        return true;
    }
}
