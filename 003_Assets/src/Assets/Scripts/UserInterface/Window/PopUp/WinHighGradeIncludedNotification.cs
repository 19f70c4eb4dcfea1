/*
 * A two-button confirmation. Each button releases the back key, hides the window, then calls its
 * handler if there is one. The back key is bound to Cancel, so pressing back never confirms.
 */
using UnityEngine;

// Warns that high-grade items or heroes are among those about to be sold, taken apart or traded, and asks again.
public class WinHighGradeIncludedNotification : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;
    public UILabel ConfirmMessageLabel;
    public UILabel ConfirmButtonLabel;
    public UILabel CancelButtonLabel;

    public delegate void CallbackDelegate();

    private CallbackDelegate okHandler;
    private CallbackDelegate cancelHandler;

    /// <summary>
    /// cancelHandler is optional; without it, Cancel only closes the window.
    /// </summary>
    public static WinHighGradeIncludedNotification Create(string message, string confirmMessage, CallbackDelegate okHandler, CallbackDelegate cancelHandler = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_PopUpHighGradeIncludedNotification) as WinHighGradeIncludedNotification;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        window.MessageLabel.text = message;
        window.ConfirmMessageLabel.text = confirmMessage;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.CancelButtonLabel.text = ConstString.Cancel;
        window.okHandler = okHandler;
        window.cancelHandler = cancelHandler;

        // Back means Cancel here.
        ExternalInputController.Instance.SetEscapeKeyEvent(window.OnClicked_Cancel);
        window.Show();

        return window;
    }

    public void OnClicked_OK()
    {
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (okHandler != null)
        {
            okHandler();
        }
    }

    public void OnClicked_Cancel()
    {
        // The key is released before cancelHandler runs, so a window it opens keeps its own
        // back-key handler.
        ExternalInputController.Instance.ResetEscapeKeyEvent();
        Hide();

        if (cancelHandler != null)
        {
            cancelHandler();
        }
    }
}
