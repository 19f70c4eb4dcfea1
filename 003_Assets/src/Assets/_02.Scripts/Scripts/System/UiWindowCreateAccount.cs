using Inn.Network.API.Definitions.Types;
using UnityEngine;

// A new player names the account: the name typed is handed to the account creation (AccountAPIs.CreateAccount),
// which closes the window once the server has made the account and keeps it open on a refusal.
public class UiWindowCreateAccount : UiWindow
{
    public UILabel TitleLabel;
    public UILabel DescriptionLabel;
    public UIInput NameInput;
    public UILabel ConfirmButtonLabel;

    public delegate void CreateAccountDelegate(string accessToken, string userName, PlatformTypes platform);

    private string accessToken;
    private PlatformTypes platform;
    private CreateAccountDelegate createAccount;

    public static UiWindowCreateAccount Create(string accessToken, PlatformTypes platform, CreateAccountDelegate createAccount)
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_CreateAccount) as UiWindowCreateAccount;
        window.transform.localScale = Vector3.one;
        window.transform.localPosition = Vector3.zero;

        window.accessToken = accessToken;
        window.platform = platform;
        window.createAccount = createAccount;

        window.TitleLabel.text = ConstString.CreateAccount;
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
        string userName = NameInput.value.Trim();
        if (userName.Length == 0)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_PleaseInputName);
            return;
        }

        if (createAccount != null)
        {
            createAccount(accessToken, userName, platform);
        }
    }
}
