using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// Whether a place of the game shows the main quest's notification icon: the quest running asks for that play there.
/// </summary>
public static class MainQuestNotifyIconChecker
{
    /// <summary>
    /// missionTarget: the mission's target as the spec names it; empty for any target
    /// </summary>
    public static bool NeedMainQuestNotification(PubRareRequestPlayType playType, PubRareRequestMissionType missionType, string missionTarget)
    {
        var dataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        var questSpec = dataManager.CurrentQuestSpec;
        if (questSpec == null || dataManager.CurrentInstanceID == 0)
        {
            return false;
        }

        PubActingRequestSpec spec = null;
        switch (questSpec.RequestType)
        {
            case PubRequestType.Acting:
                spec = questSpec.ActingSpec;
                break;
            case PubRequestType.QuestItem:
                spec = questSpec.QuestItemRequestSpec;
                break;
        }

        if (spec == null || spec.NeedNotificationIcon == false)
        {
            return false;
        }

        if (spec.PlayType != playType || spec.MissionType != missionType)
        {
            return false;
        }

        if (string.IsNullOrEmpty(missionTarget) == false && spec.MissionTarget != missionTarget)
        {
            return false;
        }

        return dataManager.CheckQuestCompleted(questSpec, dataManager.CurrentProgress) == false;
    }
}
