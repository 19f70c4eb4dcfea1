/*
 * Handles the title screen's account buttons. LogOut hands off to PlatformAccountProcedure.
 * ResetAccount sends the stored access token to the server's development reset; when the player
 * closes the success notice, it clears the local files and terminates the application.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.Types;

// The account buttons of the title screen: log out, and (for development) reset the account on the server.
public class AccountButtonClickHandler
{
    public void LogOut()
    {
        PlatformAccountProcedure.Logout();
    }

    public void ResetAccount(PlatformTypes platformType)
    {
        string accessToken = GameInstance.Instance.PlayerData.AccountData.AccessToken;
        // A null token means no server request is sent; the player only gets the cannot-logout
        // notice.
        if (accessToken == null)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_CannotLogout);
            return;
        }

        GameInstance.Instance.Network.Account.ResetForDev(accessToken, platformType, () =>
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_ResetAccountCompleteMsg, () =>
            {
                new AccountAPIs().ClearAllLocalFiles();
                GameInstance.TerminateApplication();
            });
        }, (failureType) =>
        {
            // Only a platform-reset failure gets its own notice here, and every failure type
            // returns NotHandled.
            if (failureType == ServerFailureType.Account_PlatformResetFailed)
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_ResetAccountFailedMsg);
            }

            return FailoverActions.NotHandled;
        });
    }
}
