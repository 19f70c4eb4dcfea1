using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The system message of a mission (daily, weekly) or achievement just reached.
public class UiSysMsgQuestClear : MonoBehaviour
{
    private const string prefabPath = "UI2/SystemMessage/SysMsgQuestClear";

    public UILabel MessageLabel;

    public static UiSysMsgQuestClear CreateAndPushMessage(QuestSpec spec)
    {
        SystemMessageController controller = MainUiConnector.Instance.SystemMessageController;
        var message = CommonProcedure.CreateInstanceUnder<UiSysMsgQuestClear>(controller.gameObject, prefabPath);
        message.MessageLabel.text = string.Format(ConstString.UI_QuestClearMessageFormat, QuestTitle(spec));
        controller.PushMessage(message.gameObject, null);
        return message;
    }

    // The mission text reads "[title] description" (see UiWinMissionItem): its title part; an achievement's reads whole.
    private static string QuestTitle(QuestSpec spec)
    {
        string text = GameInstance.Instance.QuestMissionTextLang.FindByName(spec.MissionTextID);
        int end = text.IndexOf(']');
        return end < 0 ? string.Format(text, spec.ClearValue) : text.Substring(0, end + 1);
    }
}
