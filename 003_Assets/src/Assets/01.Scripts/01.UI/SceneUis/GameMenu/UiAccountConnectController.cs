/*
 * Links the current game account to a Google Play Games or Facebook identity from the game menu.
 * Each button first gets a user id from its platform, signing in when needed. The matching Connect
 * method then asks the player to confirm, asks the server whether an account is already bound to
 * that id, asks the player again if one is, and sends the link request. After a successful link
 * the login type setting is reset to 0; the Google path then logs out and the Facebook path
 * terminates the application. Each step runs inside the previous reply's callback.
 */
using System;
using System.Collections.Generic;
using GooglePlayGames;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class UiAccountConnectController : MonoBehaviour
{
	public UILabel SocialButtonLabel;
	public UISprite SocialButtonSprite;
	public UISprite SocialButtonFader;
	
	public UILabel FBButtonLabel;
	public UISprite FBButtonFader;
	
	public void Init()
	{
		SocialButtonSprite.spriteName = "ui_btn_login_google_normal";
		SocialButtonLabel.text = "Google";
		FBButtonLabel.text = "Facebook";

        if (PlatformAccountProcedure.Platform == PlatformTypes.IOS_In ||
			PlatformAccountProcedure.Platform == PlatformTypes.AND_In)
        {
			if (!GameInstance.Instance.PlayerData.AccountData.PrivateID.Contains("local"))
			{
				// 200 of 255, about 0.78, is set on the social fader only on IOS_In or AND_In
				// platforms whose private id lacks "local".
				SocialButtonFader.alpha = 200/255f;
			}
		}

		if (PlatformAccountProcedure.Platform == PlatformTypes.Facebook)
		{
			FBButtonFader.alpha = 200 / 255f;
		}
	}

	public void OnSocialAccountConnectButtonClicked()
	{
		// The Google button always links under AND_In, whatever platform the session uses.
		PlatformTypes targetPlatform = PlatformTypes.AND_In;
		string accessToken = string.Empty;
		// When not yet authenticated, linking continues only from the success callback; a failed
		// sign-in ends the flow with no message.
		if (!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(success =>
			{
				if (success)
				{
					// The Play Games user id is what gets sent as the access token.
					accessToken = PlayGamesPlatform.Instance.GetUserId();
					SocialAccountConnect(targetPlatform, accessToken);
				}
			});
		}
		else
		{
			accessToken = PlayGamesPlatform.Instance.GetUserId();
			SocialAccountConnect(targetPlatform, accessToken);
		}
	}

	private void SocialAccountConnect(PlatformTypes targetPlatform, string accessToken)
	{
		
		// An empty id stops before any dialog or request.
		if (accessToken == string.Empty)
		{
			return;
		}

		var requestInfo = new AccountLinkRequestInfo()
		{
			PlatformType = targetPlatform,
			AccessToken = accessToken,
		};

		// Server lookup key in the form platform name, colon, id; for example "AND_In:12345".
		string accountID = string.Format("{0}:{1}", targetPlatform, accessToken);
		UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_AccountConnectWarningMsg, SocialButtonLabel.text), () => {
			GameInstance.Instance.Network.Account.EnquiryAccountByAccountID(accountID, new CallbackDelegate<string>(response => {
				// A non-empty reply names an account already bound to this id, and a second
				// confirmation shows it before linking goes ahead.
				if (response != string.Empty)
				{
					UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_AccountConnect_AlreadyHaveTavern, SocialButtonLabel.text, response), () => 
					{
						GameInstance.Instance.Network.Account.LinkAccount(requestInfo, new CallbackDelegate(() => 
						{
							UiWinSimpleNotification.CreateA1(ConstString.UI_AccountConnectComplete, () => {
								// Runs in the completion notification's callback; the login type
								// is reset before logging out.
								GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0);
                                PlatformAccountProcedure.Logout();
                            });
						}));
					});
				}
				else
				{
					GameInstance.Instance.Network.Account.LinkAccount(requestInfo, new CallbackDelegate(() => 
					{
						UiWinSimpleNotification.CreateA1(ConstString.UI_AccountConnectComplete, () => {
							GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0);
                            PlatformAccountProcedure.Logout();
                        });
					}));
				}
			}));
		});
	}

	public void OnFBAccountConnectButtonClicked()
	{
		PlatformTypes targetPlatform = PlatformTypes.Facebook;
		string accessToken = string.Empty;
		// Without an initialized SDK the player only gets a notification, and nothing is linked.
		if (FB.IsInitialized)
		{
			if (!FB.IsLoggedIn)
			{
				List<string> permissions = new List<string>(){"public_profile", "email", "user_friends"};
				// Login asks for these read permissions; a cancelled login ends the flow without
				// linking.
				FB.LogInWithReadPermissions(permissions, result =>
				{
					if (result.Cancelled == false)
					{
						accessToken = result.AccessToken.UserId;
						FBAccountConnect(targetPlatform, accessToken);
					}
				});
			}
			else
			{
				// When already logged in, the current token's user id is reused without a new
				// login.
				accessToken = AccessToken.CurrentAccessToken.UserId;
				FBAccountConnect(targetPlatform, accessToken);
			}
		}
		else
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_CannotLoginSocialAccount);
			return;
		}
	}

	private void FBAccountConnect(PlatformTypes targetPlatform, string accessToken)
	{
		var requestInfo = new AccountLinkRequestInfo()
		{
			PlatformType = targetPlatform,
			AccessToken = accessToken,
		};

		// Same key format as the Google path; for example "Facebook:12345".
		string accountID = string.Format("{0}:{1}", targetPlatform, accessToken);

		UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_AccountConnectWarningMsg, FBButtonLabel.text), () => {
			GameInstance.Instance.Network.Account.EnquiryAccountByAccountID(accountID, new CallbackDelegate<string>(response => {
				if (response != string.Empty)
				{
					UiWinSimpleConfirm.CreateB1(string.Format(ConstString.UI_AccountConnect_AlreadyHaveTavern, FBButtonLabel.text, response), () =>
					{
						GameInstance.Instance.Network.Account.LinkAccount(requestInfo, new CallbackDelegate(() =>
						{
							UiWinSimpleNotification.CreateA1(ConstString.UI_AccountConnectComplete, () => {
								GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0);
								// After linking, the Facebook path ends the application instead of
								// logging out.
								GameInstance.TerminateApplication();
							});
						}));
					});
				}
				else
				{
					GameInstance.Instance.Network.Account.LinkAccount(requestInfo, new CallbackDelegate(() =>
					{
						UiWinSimpleNotification.CreateA1(ConstString.UI_AccountConnectComplete, () => {
							GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0);
							GameInstance.TerminateApplication();
						});
					}));
				}
			}));
		});
	}
}
