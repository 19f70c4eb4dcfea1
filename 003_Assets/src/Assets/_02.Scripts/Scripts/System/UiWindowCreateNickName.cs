/*
 * Create pushes the window onto the window stack, stores the access token and the callback, fills
 * the labels, empties the input and routes keyboard submit to OnClickedConfirm before showing the
 * window. A confirmed name is trimmed first. It is rejected with a notice when it is empty or
 * fails the name check. Otherwise the window is hidden and the callback receives the stored token
 * together with the name. A rejection leaves the window open for another try.
 */
using UnityEngine;

// The tutorial asks the player's nickname: a name that passes the name rules (AccountAPIs.IsUserNameVerified) is
// handed to the caller and the window closes.
public class UiWindowCreateNickName : UiWindow
{
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public UIInput NameInput;
    public UILabel ConfirmButtonLabel;

    public delegate void NickNameDelegate(string accessToken, string nickName);

    private string accessToken;
    private NickNameDelegate onNickNameCreated;

    public static UiWindowCreateNickName Create(string accessToken, NickNameDelegate onNickNameCreated)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_CreateNickName) as UiWindowCreateNickName;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.accessToken = accessToken;
        window.onNickNameCreated = onNickNameCreated;

        window.TitleLabel.text = ConstString.UI_PleaseInputName;
        window.DescriptionLabel.text = ConstString.UI_UserNameBlockDescriptionLabel;
        window.ConfirmButtonLabel.text = ConstString.Confirm;
        window.NameInput.value = string.Empty;
        window.NameInput.onSubmit.Add(new EventDelegate(window.OnClickedConfirm));
        window.Show();

        return window;
    }

    // The confirm button, or the name submitted from the keyboard.
    public void OnClickedConfirm()
    {
        // Trimming makes a name of only spaces count as empty, and "  abc " is handed on as "abc".
        string nickName = NameInput.value.Trim();
        if (nickName.Length == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PleaseInputName);
            return;
        }

        if (!new AccountAPIs().IsUserNameVerified(nickName))
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_UserNameNotVerified);
            return;
        }

        // The window is hidden before the callback, so the callback runs with the window already
        // closed; a null callback just closes it.
        Hide();

        if (onNickNameCreated != null)
        {
            onNickNameCreated(accessToken, nickName);
        }
    }
}
