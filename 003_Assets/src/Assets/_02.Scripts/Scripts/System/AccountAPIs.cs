/*
 * Handles account-level server calls for the login procedures: user name checks, account creation,
 * login and the follow-up account fetch. Control runs CreateAccount, then LogIn, then
 * LoadAccountData, or LogIn alone. A login that finds no account invokes the caller's
 * needCreateAccount action, which the procedures use to open the create-account window. A
 * successful login writes the API key, session index, account id and access token into
 * GameInstance state before the account fetch runs.
 */
using gartaVel.Engine.UserNameVerification;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using System.IO;
using UnityEngine;

public class AccountAPIs
{
    /// <summary>
    /// Static, so every AccountAPIs instance shares one verifier. A name containing any Hangul Jamo
    /// or Hangul Compatibility Jamo character is blacklisted, and the white-space and non-word
    /// character options are switched off.
    /// </summary>
    public static readonly UserNameVerifier UserNameVerifier =
            new UserNameVerifier(new UserNameVerifierOptions
            {
                BlacklistExpressions = new[]
            {
                @"\p{IsHangulJamo}",
                @"\p{IsHangulCompatibilityJamo}"
            },
                UseWhiteSpace = false,
                UseNonWordCharacter = false
            },
            24);

    /// <summary>
    /// Deletes only files directly inside persistentDataPath whose extension is exactly ".dat".
    /// Subfolders are not searched, and the comparison is case-sensitive, so a file named
    /// "save.DAT" stays.
    /// </summary>
    public void ClearAllLocalFiles()
    {
        var directoryInfo = new DirectoryInfo(Application.persistentDataPath);
        var files = directoryInfo.GetFiles();

        foreach (var item in files)
        {
            if (item.Extension == ".dat")
            {
                File.Delete(item.FullName);
            }
        }
    }

    public bool IsUserNameVerified(string userName)
    {
        // A name must pass the verifier and then the swear filter; while the filter is still null,
        // every name is rejected.
        if (UserNameVerifier.IsVerified(userName))
        {
            if(GameInstance.Instance.SwearFilter == null)
            {
                return false;
            }
            return !GameInstance.Instance.SwearFilter.Contains(userName);
        }
        else
        {
            return false;
        }
    }

    public void CreateAccount(string accessToken, string userName, PlatformTypes platform)
    {
        if(IsUserNameVerified(userName))
        {
            GameInstance.Instance.Network.Account.Create(userName
           , accessToken, platform
           , GameInstance.Instance.PlayerData.AccountData.AccountLang
           , () =>
           {
               // Logs in right away with the same token; if that login still reports no account,
               // the inconsistency exit runs instead of reopening the create window.
               LogIn(accessToken, platform, () =>
               {
                   Assets._02.Scripts.Network.NetworkAPIHelper.ExitSystemByInconsistency(string.Empty, ConstString.ServerResponseFailed);
               });

               MainUiConnector.Instance.WindowStack.CloseAllWindowStack();
           }
           , failureType =>
           {
               // Known name failures show their localized messages and any other failure shows the
               // enum name. Returning Nothing keeps the app running, so the user can try another
               // name.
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
                   UiWinSimpleNotification.CreateA1(failureType.ToString());
               }
               return FailoverActions.Nothing;
           });
        }
        else
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_UserNameNotVerified);
        }
    }

    public void LogIn(string accessToken, PlatformTypes platform, System.Action needCreateAccount)
    {
        GameInstance.Instance.Network.Auth.Login(accessToken, platform
        , (AuthLoginToClient ret) =>
        {
            // A null result delivered to the success callback means the server has no account for
            // this token, so it is handled the same way as LoginFailure.
            if(ret != null)
            {
                GameInstance.Instance.PlayerData.AccountData.APIKey = ret.apikey;
                GameInstance.Instance.PlayerData.AccountData.APIKeyTimeStamp = ret.apikey_timestamp;
                GameInstance.Instance.Network.SetSessionIndex(ret.SessionIndex);
                GameInstance.Instance.Network.SetAccountID(ret.AccountID);

                GameInstance.Instance.PlayerData.AccountData.AccessToken = accessToken;
                LoadAccountData(platform);
            }
            else
            {
                needCreateAccount();
            }    
        }
        , failureType =>
        {
            if (failureType == ServerFailureType.LoginFailure)
            {
                needCreateAccount();
                return FailoverActions.Nothing;
            }
            // Every failure type other than LoginFailure returns ExitTheSystem.
            return FailoverActions.ExitTheSystem;
        }); 
    }

    void LoadAccountData(PlatformTypes platform)
    {
        // The user name is stored first, then game initialization starts, and the post-login setup
        // runs last with the stored access token.
        GameInstance.Instance.Network.Account.Retrieve((AccountInfo accountInfo) =>
        {
            GameInstance.Instance.PlayerData.AccountData.UserName = accountInfo.name;
            GameInstance.Instance.GlobalObjects.GameInitializer.StartInitializingGame(accountInfo);
            
            GameInstance.Instance.IntializeLoginAfter(platform, GameInstance.Instance.PlayerData.AccountData.AccessToken, accountInfo.userId, accountInfo.name);
        });
    }
}
