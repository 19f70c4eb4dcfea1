/*
 * Signs the player in through Google Play Games, then logs in to the game server with the platform
 * account info returned by PlatformAccountProcedure. A server reply of no account opens the
 * create-account window. A failed Google authentication offers only a confirm button that wipes
 * the local .dat files, signs out and terminates the application.
 */
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class GoogleLoginProcedure
{
    static AccountAPIs accountAPIs = new AccountAPIs();
    public static void StartGame(PlatformTypes platformType)
    {
        // When the user is not yet authenticated, the title panel shows a progress bar while
        // Authenticate runs, and the buttons come back once a successful login has been started.
        if (!UnityEngine.Social.Active.localUser.authenticated)
        {
            GameInstance.Instance.ResourceManager.TitlePanel.HideMainButtonsAndShowProgressBar();
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    LoginProcedure(platformType);
                    GameInstance.Instance.ResourceManager.TitlePanel.ShowMainButtonsAndHideProgressBar();
                }
                else
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_CannotCreateAccount, ConstString.Confirm, () =>
                    {
                        // On the failure confirm, local .dat files are deleted first, then Google
                        // is signed out, then the app terminates.
                        accountAPIs.ClearAllLocalFiles();
                        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                        GameInstance.TerminateApplication();
                    });
                }
            });
        }
        LoginProcedure(platformType);

    }

    static void LoginProcedure(PlatformTypes platform)
    {
        PlatformAccountProcedure.TryLoginAndGetPlatformAccountInfo(
         (PlatformAccountInfo accountInfo) =>
         {
             // A non-null info with an empty or null token signs out of Google and stops without a
             // message; a null info shows an error instead.
             if (accountInfo != null && (accountInfo.AccessToken == string.Empty || accountInfo.AccessToken == null))
             {
                 ((GooglePlayGames.PlayGamesPlatform)UnityEngine.Social.Active).SignOut();
                 return;
             }

             if (accountInfo != null)
             {
                 accountAPIs.LogIn(accountInfo.AccessToken, platform, () =>
                 {
                     if(accountInfo.AccessToken != "0")
                         UiWindowCreateAccount.Create(accountInfo.AccessToken, platform, accountAPIs.CreateAccount );
                 });
             }
             else
             {
                 UiWinSimpleNotification.CreateA1("Platform Login Error");

             }
         });
    }
}
