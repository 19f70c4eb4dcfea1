/*
 * Lets the player type a new account name and sends it to the server only after two gates: a local
 * check of the name, then a confirm popup about the gem cost. Create pushes the window, fills its
 * labels, prefills the input with the current name and shows it. On the server's success the
 * account's name is set locally and the window closes. On a known failure a notice is shown and
 * the window stays open for another try.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;

namespace Assets._02.Scripts.Account
{
    /// <summary>
    /// Changes the account's name (it costs gems, the server takes them).
    /// </summary>
    public class UiWinPopupChangeUserName : UiWindow
    {
        public UILabel TitleLabel;
        public UILabel DescriptionLabel;
        public UIInput UserNameInput;
        public UILabel ConfirmButtonLabel;
        public UILabel CancelButtonLabel;

        public static UiWinPopupChangeUserName Create()
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow(UiWindowStack.WinPrefabPath_UiWinPopupChangeUserName) as UiWinPopupChangeUserName;
            window.Init();
            window.Show();
            return window;
        }

        private void Init()
        {
            TitleLabel.text = ConstString.UI_ChangeUserName;
            DescriptionLabel.text = ConstString.UI_UserNameBlockDescriptionLabel;
            ConfirmButtonLabel.text = ConstString.Confirm;
            CancelButtonLabel.text = ConstString.Cancel;
            // Prefilled with the current name so the player edits it rather than typing from
            // scratch.
            UserNameInput.value = GameInstance.Instance.PlayerData.AccountData.UserName;
        }

        public void OnClicked_Confirm()
        {
            string userName = UserNameInput.value;
            // The name is checked on the client before any request. A rejected name only shows a
            // notice and returns, so the window stays open for editing.
            if (new AccountAPIs().IsUserNameVerified(userName) == false)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_UserNameNotVerified);
                return;
            }

            // The name is read into a local before the confirm popup, so text typed into the input
            // while that popup is up is not what gets sent.
            UiWinSimpleConfirm.CreateB1(ConstString.UI_YouLooseGemForChangeName, () => ChangeUserName(userName));
        }

        public void OnClicked_Cancel()
        {
            OnButtonClicked_Base_Close();
        }

        private void ChangeUserName(string userName)
        {
            GameInstance.Instance.Network.Account.ChangeUserName(userName, () =>
            {
                // The local account name changes only here, after the server accepted the name, so
                // a failed request leaves the old name in place.
                GameInstance.Instance.PlayerData.AccountData.UserName = userName;
                OnButtonClicked_Base_Close();
            },
            failureType =>
            {
                if (failureType == ServerFailureType.UserNameExists)
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_UserNameExists);
                }
                else if (failureType == ServerFailureType.UserNameNotVerified)
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_UserNameNotVerified);
                }
                else
                {
                    // Failures other than the two name errors go to the default failover handling.
                    // The two name errors return Nothing because their notice is the whole
                    // response.
                    return FailoverActions.RunDefaultFailover;
                }

                return FailoverActions.Nothing;
            });
        }
    }
}
