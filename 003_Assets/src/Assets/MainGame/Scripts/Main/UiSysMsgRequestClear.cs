/*
 * Builds the request-clear system message from its prefab under the SystemMessageController and
 * queues it there with no hidden callback. The MainQuestSpec overload looks up the title by the
 * spec's UiNameID and puts it into the clear-message format. The string overload shows the
 * finished text as given.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The system message of a main quest or pub commission whose conditions were just met.
public class UiSysMsgRequestClear : MonoBehaviour
{
    private const string prefabPath = "UI2/SystemMessage/SysMsgRequestClear";

    public UILabel MessageLabel;

    public static UiSysMsgRequestClear CreateAndPushMessage(MainQuestSpec spec)
    {
        string title = GameInstance.Instance.PubRequestTitleLang.FindByName(spec.UiNameID);
        return CreateAndPushMessage(string.Format(ConstString.UI_QuestClearMessageFormat, title));
    }

    public static UiSysMsgRequestClear CreateAndPushMessage(string text)
    {
        SystemMessageController controller = MainUiConnector.Instance.SystemMessageController;
        var message = CommonProcedure.CreateInstanceUnder<UiSysMsgRequestClear>(controller.gameObject, prefabPath);
        message.MessageLabel.text = text;
        controller.PushMessage(message.gameObject, null);
        return message;
    }
}
