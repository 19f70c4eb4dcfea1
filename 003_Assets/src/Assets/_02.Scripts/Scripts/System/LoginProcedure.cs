/*
 * Starts sign-in by reading the stored login type and routing to the Local, Google or Facebook
 * procedure, or by showing a login type chooser when the stored type is Invalid. The static
 * loginRequested flag keeps a second StartGame call from starting another attempt. Cancel and
 * failure paths set the flag back to false and mostly store Invalid, so the next call shows the
 * chooser again. The chosen type is saved in SettingHolder, so later launches skip the chooser.
 */
using Inn.Network.API.Definitions.PlatformAccounts;
using Inn.Network.API.Definitions.Types;
using System;
using System.IO;
using UnityEngine;

public class LoginProcedure
{

    /// <summary>
    /// Set by the first accepted StartGame call; no success path clears it, so once a login is
    /// under way, further calls are ignored.
    /// </summary>
    static bool loginRequested = false;
    public static void StartGame(bool loginIsAvailable,PlatformTypes platformType)
    {
        if (loginIsAvailable && !loginRequested)
        {
            loginRequested = true;
            // A stored value that matches none of the cases below does nothing, and loginRequested
            // stays true.
            SettingDataLocalStorage.LoginType selectedLoginType = (SettingDataLocalStorage.LoginType)(int)GameInstance.Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType);
            switch (selectedLoginType)
            {
                case SettingDataLocalStorage.LoginType.Invalid:
                    // Google is signed out before the chooser appears. The four callbacks that
                    // follow handle Google, guest, Facebook and Apple, in that order.
                    GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
                    UIWinSelectLoginTypeGoogle.Create(platformType, () =>
                    {   //Google Select
                        SocialAccountLogin(() =>
                        {
                            GoogleLoginProcedure.StartGame(platformType);
                            // The Google type is saved only after authentication succeeds and the
                            // Google procedure has been started.
                            GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Google);
                        });
                    }, () =>
                    {   //Guest Select
                        UiWinSimpleConfirm.CreateB1(ConstString.UI_LocalLoginWarning, () =>
                        {
                            LocalLoginProcedure.StartGame(platformType);

                            GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Local);
                        },
                            () =>
                            {
                                loginRequested = false;
                                // Declining the guest warning clears the flag and stores 0 as the
                                // login type.
                                GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0L);
                            });
                    }, () =>
                    {   //Facebook Select
                        // Facebook is stored before the attempt; its failure paths store Invalid
                        // again.
                        GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Facebook);
                        FacebookAccountLogin();
                    }, () =>
                    {   //Apple Select 
                        // Choosing Apple only clears the flag, so StartGame can be called again.
                        loginRequested = false;
                    });
                    break;
                case SettingDataLocalStorage.LoginType.Local:
                    LocalLoginProcedure.StartGame(platformType);
                    break;
                case SettingDataLocalStorage.LoginType.Google:
                    SocialAccountLogin(() =>
                    {
                        GoogleLoginProcedure.StartGame(platformType);
                    });
                    break;
                case SettingDataLocalStorage.LoginType.Facebook:
                    // Writes back the Facebook type that is already stored.
                    GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Facebook);
                    FacebookAccountLogin();
                    break;
            }
        }
    }

    /// <summary>
    /// Runs callback at once when the local user is already authenticated; otherwise it
    /// authenticates first. On failure, confirming the notice signs out of Google, clears the flag
    /// and stores Invalid.
    /// </summary>
    static void SocialAccountLogin(Action callback)
    {
        if (!UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    callback();
                }
                else
                {
                    UiWinSimpleNotification.CreateA1(ConstString.UI_CannotLoginSocialAccount, ConstString.Confirm, () =>
                    {
                        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();

                        loginRequested = false;
                        GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Invalid);
                    });
                }
            });
        }
        else
        {
            callback();
        }
    }

    static void FacebookAccountLogin()
    {
        // Requires the Facebook SDK to be initialized. If it is not, an error is shown and Invalid
        // is stored, while loginRequested stays true.
        if (Facebook.Unity.FB.IsInitialized)
        {
            if (!Facebook.Unity.FB.IsLoggedIn)
            {
                // Requests the public_profile, email and user_friends read permissions; the result
                // arrives in FacebookAuthCallback.
                var perms = new System.Collections.Generic.List<string>(){"public_profile", "email", "user_friends"};
                Facebook.Unity.FB.LogInWithReadPermissions(perms, FacebookAuthCallback);
            }
            else
            {
                // A user who is already logged in skips the dialog, and the current token's UserId
                // is passed as the token argument.
                FacebookLoginProcedure.StartGame(PlatformTypes.Facebook, Facebook.Unity.AccessToken.CurrentAccessToken.UserId);
            }
        }
        else
        {
            UiWinSimpleNotification.CreateA1("Facebook Initialize Fail");
            GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Invalid);
        }
    }

    static void FacebookAuthCallback(Facebook.Unity.ILoginResult result)
    {
        // Success is judged by FB.IsLoggedIn after the dialog rather than by fields of result; on
        // failure, the confirm clears the flag and stores Invalid.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            FacebookLoginProcedure.StartGame(PlatformTypes.Facebook, result.AccessToken.UserId);
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_CannotLoginSocialAccount, ConstString.Confirm, () =>
            {
                loginRequested = false;
                GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, (int)SettingDataLocalStorage.LoginType.Invalid);
            });
        }
    }
}
