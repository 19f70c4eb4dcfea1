using System;
using UnityEngine;

// The system message of the account's level up.
public class UiSysMsgLevelUp : MonoBehaviour
{
    private const string prefabPath = "UI2/SystemMessage/SysMsgLevelUp";

    public UILabel MessageLabel;
    public UILabel LevelLabel;

    public static UiSysMsgLevelUp CreateAndPushMessage(int level)
    {
        return CreateAndPushMessage(level, null);
    }

    // onHidden is called once the message has been shown and removed.
    public static UiSysMsgLevelUp CreateAndPushMessage(int level, Action onHidden)
    {
        SystemMessageController controller = MainUiConnector.Instance.SystemMessageController;
        var message = CommonProcedure.CreateInstanceUnder<UiSysMsgLevelUp>(controller.gameObject, prefabPath);
        message.MessageLabel.text = ConstString.UI_LevelUp_LevelUpMsg;
        message.LevelLabel.text = string.Format(ConstString.UI_LevelUp_LevelTextFormat, level);
        controller.PushMessage(message.gameObject, onHidden);
        return message;
    }
}
