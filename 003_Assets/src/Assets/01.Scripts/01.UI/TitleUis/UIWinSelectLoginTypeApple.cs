/*
 * Login type chooser shown on the title scene, pushed onto the window stack with four handlers
 * supplied by the caller. Show binds the escape key to the cancel path. Each button closes the
 * window and then calls its handler if one was given. Local login is refused on a device whose
 * identifier matches a fixed value, and the window stays open.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UIWinSelectLoginTypeApple : UiWindow
{
    public UISprite SocialLoginSprite;
    public UISprite LocalLoginSprite;

    private PlatformTypes platform;

    private CallbackDelegate socialHandler;
    private CallbackDelegate localHandler;
    private CallbackDelegate facebookHandler;
    private CallbackDelegate cancelHandler;

    public delegate void CallbackDelegate();

    public static UIWinSelectLoginTypeApple Create(PlatformTypes platform, CallbackDelegate socialHandler, CallbackDelegate localHandler, CallbackDelegate fbHandler, CallbackDelegate cancelHandler)
    {
        // The as-cast yields null if the pushed window is not this type, and the next line would
        // then throw.
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/PopUp/TitleScene/WinSelectLoginType_Apple") as UIWinSelectLoginTypeApple;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;
        window.platform = platform;
        window.socialHandler = socialHandler;
        window.localHandler = localHandler;
        window.facebookHandler = fbHandler;
        window.cancelHandler = cancelHandler;
        // Handlers are stored before Show, so the escape binding and the buttons can reach them.
        window.Show();
        return window;
    }

    public override void Show()
    {
        ExternalInputController.Instance.SetEscapeKeyEvent(OnBackButtonClicked);
        base.Show();
    }

    public void OnSocialLoginClicked()
    {
        OnButtonClicked_Base_Close();
        if (socialHandler != null)
        {
            socialHandler();
        }
    }

    public void OnLocalLoginClicked()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        if (SystemInfo.deviceUniqueIdentifier == "cd9e459ea708a948d5c2f5a6ca8838cf")
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_LocalLoginNotAccepted);
            return;
        }
        OnButtonClicked_Base_Close();
        if (localHandler != null)
        {
            localHandler();
        }
    }

    public void OnFacebookLoginClicked()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        OnButtonClicked_Base_Close();
        if (facebookHandler != null)
        {
            facebookHandler();
        }
    }

    private void OnBackButtonClicked()
    {
        // The cancel handler runs before the window closes, the reverse of the order the buttons
        // use.
        if (cancelHandler != null)
        {
            cancelHandler();
        }
        OnButtonClicked_Base_Close();
    }
}
