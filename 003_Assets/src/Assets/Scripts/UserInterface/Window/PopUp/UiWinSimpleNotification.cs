/*
 * One-button notice popup. Every CreateA1 overload, and CreateForMaxLevelHero, ends in the
 * five-argument CreateA1. That method picks the normal or title-scene prefab by atlas load state
 * and fills the title, message and button text. It stores the OK handler and binds the escape key
 * to the same OK action. OnClicked_OK clears that binding, hides the window and then runs the
 * handler.
 */
using UnityEngine;

public class UiWinSimpleNotification : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public UILabel ButtonLabel;

    public delegate void CallbackDelegate();

    public CallbackDelegate OkHandler;

    public static UiWinSimpleNotification CreateA1(string message)
    {
        return CreateA1(string.Empty, message);
    }

    /// <summary>
    /// The title is left empty here, so the default notification title is shown, and the button
    /// reads ConstString.Confirm.
    /// </summary>
    public static UiWinSimpleNotification CreateA1(string message, CallbackDelegate handler)
    {
        return CreateA1(message, ConstString.Confirm, handler);
    }


    public static UiWinSimpleNotification CreateA1(string title, string message)
    {
        return CreateA1(title, message, ConstString.Confirm, null);
    }


    public static UiWinSimpleNotification CreateA1(string message, string buttonLabel, CallbackDelegate handler)
    {
        return CreateA1(string.Empty, message, buttonLabel, handler);
    }


    /// <summary>
    /// The only overload here that passes hideBack false to PushWindow; all others keep the default
    /// of true.
    /// </summary>
    public static UiWinSimpleNotification CreateForMaxLevelHero(string message)
    {
        return CreateA1(ConstString.UI_PopUp_NotificationTitle, message, ConstString.Confirm, null, false);
    }


    public static UiWinSimpleNotification CreateA1(string title, string message, string buttonLabel, CallbackDelegate handler, bool hideBack = true)
    {
        var basePrefabPath = "UI2/Window/PopUp/WinSimpleNotification";
        if (!GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone)
        {
            basePrefabPath = "UI2/Window/PopUp/TitleScene/WinSimpleNotificationForTitle";
        }
        var window = MainUiConnector.Instance.WindowStack.PushWindow(basePrefabPath, hideBack) as UiWinSimpleNotification;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        // A null or empty title falls back to the notification title, while the error and
        // selection popups fall back to ConstString.Confirm.
        if (title == null || title == string.Empty)
        {
            window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        }
        else
        {
            window.TitleLabel.text = title;
        }
        window.MessageLabel.text = message;
        window.ButtonLabel.text = buttonLabel;
        window.OkHandler = handler;
        // Escape always triggers OK for this popup, so pressing it runs the handler just as the
        // button does.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClicked_OK);
        window.Show();

        return window;
    }


    public void OnClicked_OK()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (null != OkHandler)
        {
            OkHandler();
        }
    }
}
