using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

/// <summary>
/// Whether a content is still locked by the main quest that opens it (on its start or its completion).
/// </summary>
public static class ContentUnlockConditionChecker
{
    /// <summary>
    /// showMessage: when locked, tell the player which quest opens it
    /// </summary>
    public static bool IsContentLocked(MainQuestLockContentType contentType, bool showMessage)
    {
        var openSpec = GameInstance.Instance.MainQuestSpecManager.AllSpecs.Find(
            x => x.OpenContentType == MainQuestOpenContentType.LockContent && x.OpenContentValue == contentType.ToString());

        // no quest opens it: open from the start
        if (openSpec == null)
        {
            return false;
        }

        var dataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;
        bool isQuestStarted = dataManager.CurrQuestIndex > openSpec.Id ||
                              (dataManager.CurrQuestIndex == openSpec.Id && dataManager.CurrentInstanceID != 0);
        bool isQuestCompleted = dataManager.CurrQuestIndex > openSpec.Id;

        bool isLocked;
        string message;
        if (openSpec.TypeOpenCondition == MainQuestOpenCondition.QuestStart)
        {
            isLocked = !isQuestStarted;
            message = ConstString.UI_ContentUnlockRequireStartQuestMsg;
        }
        else
        {
            isLocked = !isQuestCompleted;
            message = ConstString.UI_ContentUnlockRequireCompleteQuestMsg;
        }

        if (isLocked && showMessage)
        {
            UiWinSimpleNotification.CreateA1(string.Format(message, openSpec.Id, GameInstance.Instance.PubRequestTitleLang.FindByName(openSpec.UiNameID)));
        }

        return isLocked;
    }
}
