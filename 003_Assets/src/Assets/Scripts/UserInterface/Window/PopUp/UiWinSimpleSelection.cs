/*
 * Two-choice popup with a third cancel path. CreateB2 pushes the window and writes the title,
 * using ConstString.Confirm when it is null or empty. It fills the message and the two button
 * captions and stores the left, right and optional cancel handlers. Each click method hides the
 * window and then runs its own handler if set. No escape-key action is bound here.
 */
using UnityEngine;

public class UiWinSimpleSelection : UiWindow
{
    public UILabel TitleLabel;
    public UILabel MessageLabel;


    public delegate void CallbackDelegate();

    public CallbackDelegate LeftHandler;
    public CallbackDelegate RightHandler;
    public CallbackDelegate CancleHandler;

    public UILabel LeftText;
    public UILabel RightText;

    public static UiWinSimpleSelection CreateB2(string title, string message, string leftText, CallbackDelegate leftHandler, string rightText, CallbackDelegate rightHandler, CallbackDelegate cancleHandler = null)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/WinSimpleSelection") as UiWinSimpleSelection;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        if (title == null || title == string.Empty)
        {
            window.TitleLabel.text = ConstString.Confirm;
        }
        else
        {
            window.TitleLabel.text = title;
        }
        window.MessageLabel.text = message;

        window.LeftText.text = leftText;
        window.LeftHandler = leftHandler;

        window.RightText.text = rightText;
        window.RightHandler = rightHandler;

        // Optional; left null, the cancel click only hides the window.
        window.CancleHandler = cancleHandler;

        window.Show();

        return window;
    }


    /// <summary>
    /// Any handler may be null; the window still hides.
    /// </summary>
    public void OnClicked_Left()
    {
        Hide();

        if (null != LeftHandler)
        {
            LeftHandler();
        }
    }

    public void OnClicked_Right()
    {
        Hide();

        if (null != RightHandler)
        {
            RightHandler();
        }
    }

    public void OnClicked_Cancle()
    {
        Hide();

        if(null != CancleHandler)
        {
            CancleHandler();
        }
    }
}
