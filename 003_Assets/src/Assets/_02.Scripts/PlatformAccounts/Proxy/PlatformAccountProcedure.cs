using Assets._02.Scripts.PlatformAccounts;
using Assets._02.Scripts.PlatformAccounts.Apple;
using Assets._02.Scripts.PlatformAccounts.Google;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using System;
using UnityEngine;

public class PlatformAccountProcedure 
{
    private static readonly IPlatformAccountAPI googleAccountAPI = new GoogleAccountAPI();
#if UNITY_EDITOR || DEBUG || TESTMODE
    private static readonly IPlatformAccountAPI localAccountAPI = new Assets._02.Scripts.PlatformAccounts.Proxy.LocalAccountAPI();
#endif

    private static bool isInitialized = false;

    public static PlatformTypes Platform { get; private set; }

    public static void TryInitialize()
    {
        if (isInitialized == false)
        {
            isInitialized = true;

            var lastRegisteredMethod = GameInstance.Instance.PlayerData.AccountData.PrivateID;
            if (lastRegisteredMethod.Contains("GOOGLE"))
                Platform = PlatformTypes.Google;
            else if (lastRegisteredMethod.Contains("APPLE"))
                Platform = PlatformTypes.Apple;
            else if (lastRegisteredMethod.Contains("FACEBOOK"))
                Platform = PlatformTypes.Facebook;
            else if (lastRegisteredMethod.Contains("local"))
                Platform = PlatformTypes.Local;
        }
    }

    public static void TryLoginAndGetPlatformAccountInfo(Action<PlatformAccountInfo> callback)
    {
        googleAccountAPI.Login(PlatformTypes.Google, callback);
    }

#if UNITY_EDITOR || DEBUG || TESTMODE
    public static void TryLocalLoginAndGetPlatformAccountInfo(Action<PlatformAccountInfo> callback)
    {
        localAccountAPI.Login(PlatformTypes.Local, callback);
    }
#endif // UNITY_EDITOR || DEBUG || TESTMODE

    public static void Logout()
    {
        UiWinSimpleNotification.CreateA1(ConstString.UI_LogoutAccountCompleteMsg, () =>
        {
            GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (long)SettingDataLocalStorage.LoginType.Invalid);

            googleAccountAPI.Logout();

            if (Facebook.Unity.FB.IsInitialized && Facebook.Unity.FB.IsLoggedIn)
                Facebook.Unity.FB.LogOut();

            GameInstance.TerminateApplication();
        });
    }

    public static void DeleteAccount()
    {
        string accessToken = GameInstance.Instance.PlayerData.AccountData.AccessToken;
        var AAPIs = new AccountAPIs();

        if (accessToken != null)
        {
            GameInstance.Instance.Network.Account.Reset(accessToken, Platform, () =>
            {
                UiWinSimpleNotification.CreateA1(ConstString.UI_ResetAccountCompleteMsg, () =>
                {
                    AAPIs.ClearAllLocalFiles();

                    GameInstance.TerminateApplication();

                    if (Platform == PlatformTypes.Google)
                    {
                        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                    }

                    if (Platform == PlatformTypes.Facebook)
                    {
                        Facebook.Unity.FB.LogOut();
                    }
                });
                
            }, (failureType) =>
            {
                if (failureType == ServerFailureType.Account_PlatformResetFailed)
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_ResetAccountFailedMsg);
                }

                return FailoverActions.NotHandled;
            });
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_CannotLogout);
        }
    }
}
