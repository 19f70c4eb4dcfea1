/*
 * Logs in with a device-local platform account and opens the create-account window when the server
 * has no account for its token.
 */
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using System.IO;
using UnityEngine;

public class LocalLoginProcedure
{
    static AccountAPIs accountAPIs = new AccountAPIs();
    public static void StartGame(PlatformTypes platformType)
    {
        PlatformAccountProcedure.TryLocalLoginAndGetPlatformAccountInfo(
         (PlatformAccountInfo accountInfo) =>
         {
             if (accountInfo != null)
             {
                 accountAPIs.LogIn(accountInfo.AccessToken, platformType, () =>
                 {
                     // Unlike the Google and Facebook paths, this opens the window for any token,
                     // including "0".
                     UiWindowCreateAccount.Create(accountInfo.AccessToken, platformType, accountAPIs.CreateAccount);
                 });
             }
             else
             {
                 UiWinSimpleNotification.CreateA1("Platform Login Error");
             }
         });
    }
}
