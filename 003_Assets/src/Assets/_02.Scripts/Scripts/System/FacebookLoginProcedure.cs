/*
 * Logs in to the game server with a token passed in by LoginProcedure. When the server has no
 * account for that token, it opens the create-account window wired to AccountAPIs.CreateAccount.
 * StartGame starts the login and then restores the title buttons.
 */
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class FacebookLoginProcedure
{
    static AccountAPIs accountAPIs = new AccountAPIs();
    public static void StartGame( PlatformTypes platformType, string token)
    {
        LoginProcedure(platformType, token);
        GameInstance.Instance.ResourceManager.TitlePanel.ShowMainButtonsAndHideProgressBar();
    }

    static void LoginProcedure(PlatformTypes platform, string token)
    {
        PlatformAccountInfo accountInfo = new PlatformAccountInfo();
        accountInfo.Platform = platform;
        accountInfo.AccessToken = token;

        // An empty or null token ends the attempt with no message and no login request.
        if (accountInfo.AccessToken == string.Empty || accountInfo.AccessToken == null)
        {
            return;
        }
        if (accountInfo != null)
        {
            accountAPIs.LogIn(accountInfo.AccessToken, platform, () =>
            {
                // A token equal to "0" gets no create-account window.
                if (accountInfo.AccessToken != "0")
                    UiWindowCreateAccount.Create(accountInfo.AccessToken, platform, accountAPIs.CreateAccount);
            });
        }
        else
        {
            UiWinSimpleNotification.CreateA1("Platform Login Error");
            GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Invalid);
        }
    }
}
