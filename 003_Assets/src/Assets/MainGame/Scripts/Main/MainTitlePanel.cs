/*
 * Runs the title screen up to the point where the player can log in. Awake prepares the game
 * instance, the quality level and a LoadingSceneControl, and hides the skip button, touch prompt
 * and language button. Start shows the title screen and initializes the Play Games and Facebook
 * SDKs. The title screen first checks the maintenance end time, then reads version info that picks
 * the network environment, then runs PreparePrerequisites, which waits for the patch and the intro
 * scenes before LoginEnable sets loginIsAvailable. OnStartClicked passes that flag to the login
 * procedure, so an earlier tap passes false.
 */
using Holoville.HOTween;
using albeza;
using Facebook.Unity;
using GooglePlayGames.BasicApi;
using Inn.Client.Network.RawClients;
using Inn.Framework.Device;
using Inn.Network.API.Definitions.OptionAPI;
using Inn.Network.API.Definitions.Types;
using Server.Platform.AuthenticationAPI;
using Assets._02.Scripts.MailBox;
using System.Collections;
using Assets._02.Scripts.Main;
using gartaVel.Engine.Time;
using UnityEngine;
using System.Collections.Generic;
using WW.Model;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.OptionAPI.Type;
using Inn.Client.Network;

public class MainTitlePanel : MonoBehaviour
{

    /// <summary>
    /// Created in Awake and initialized in ShowTitleScreen; PreparePrerequisites waits on its
    /// IsLoadingSceneShowing flag.
    /// </summary>
    public LoadingSceneControl LoadingScene
    {
        get;
        private set;
    }
    #region PublicVariables
    public UILabel RevisionNumberLabel;
    public UIButton LogoutButton;
    public UIButton ResetAccountButton;
    public UIButton StartGameButton;
    public GameObject InfoGroupObject;

    public UILabel CenterIntroTextLabel;
    public UILabel BottomIntroTextLabel;
    public UITexture BottomIntroTextBackground;
    public UITexture BackgroundTexture1;
    public UITexture BackgroundTexture2;
    public UITexture LegendaryTavernTexture;
    public UITexture TouchTheScreenTexture;
    public GameObject ChangeLanguaugeButtonObject;

    public GameObject SkipButton;
    #endregion

    #region PrivateVariables
    string versionText = "[Stage] ";

    AccountButtonClickHandler buttonHandler;

    PlatformTypes platformType = PlatformTypes.Test;

    /// <summary>
    /// Static, so it is shared by every instance; Awake resets it to false and only LoginEnable
    /// sets it to true.
    /// </summary>
    static bool loginIsAvailable;
    
    #endregion

    #region UnityMethods
    void Awake()
    {
        buttonHandler = new AccountButtonClickHandler();

        GameInstance.InitializeForMainGame();

        QualitySettings.SetQualityLevel(3);

        LoadingScene = new LoadingSceneControl();

        loginIsAvailable = false;
        SkipButton.SetActive(false);
        TouchTheScreenTexture.alpha = 0;
        ChangeLanguaugeButtonObject.gameObject.SetActive(false);
    }

    void Start()
    {
        ShowTitleScreen();

        var config = new PlayGamesClientConfiguration.Builder().Build();
        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        GooglePlayGames.PlayGamesPlatform.Activate();

        FB.Init();

        GameInstance.Instance.GlobalObjects.GameInitializer.OnLoadingScreenClosed += ReleaseResources;
    }

    /// <summary>
    /// Runs from the OnLoadingScreenClosed event subscribed in Start and unloads the textures
    /// behind all four title images.
    /// </summary>
    void ReleaseResources()
    {
        Resources.UnloadAsset(BackgroundTexture1.mainTexture);
        Resources.UnloadAsset(BackgroundTexture2.mainTexture);
        Resources.UnloadAsset(LegendaryTavernTexture.mainTexture);
        Resources.UnloadAsset(TouchTheScreenTexture.mainTexture);
    }
    #endregion

    #region PublicMethods
    void ShowTitleScreen()
    {
        // LegendaryTavernTexture becomes the loading scene's third background, the one faded in
        // together with the title image when the intro stops.
        LoadingScene.Init(CenterIntroTextLabel, BottomIntroTextLabel, BottomIntroTextBackground, BackgroundTexture1, BackgroundTexture2, LegendaryTavernTexture, SkipButton);
		GameInstance.Instance.PlayerData.AccountData.AccountLang = GameInstance.Instance.Language;
		SetRevisionNumberLabel();

		GameInstance.Instance.GlobalObjects.GameInitializer.TitleScreen.SetActive(true);
		
        
        GameInstance.Instance.Network.MaintenanceStatus.GetMaintenanceEndTime((UTCDateTime time) =>
        {
            // A maintenance end time already in the past means the server is open; otherwise the
            // end time is shown in local hours and minutes and the app terminates when the notice
            // closes.
            if (time < UTCDateTime.Now)
            {
                AppleReviewCheck();
            }
            else
            {
                var datetime = new System.DateTime(time.Ticks);
                var localDateTime = System.TimeZone.CurrentTimeZone.ToLocalTime(datetime);

                UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_ServerIsMaintenanceMsgFormatWithLocalTime, localDateTime.Hour, localDateTime.Minute), () =>
                {
                    GameInstance.TerminateApplication();
                });
            }
        });
    }

    void AppleReviewCheck()
    {
        GameInstance.Instance.Network.CompatibleVersion.GetVersionsInfo((Dictionary<long, string> versions) =>
        {
            // Without this key, the client is pointed at one environment and, unless the review
            // status call reports a review, moved again to another; both branches finish by
            // starting PreparePrerequisites and the title screen.
            if (!versions.ContainsKey(2441364974))
            {
                GameInstance.Instance.ResetNetworkEnvironment("https://qa-webserver.example", true);

                GameInstance.Instance.Network.AppleReviewStatus.GetAppleReviewStatus((bool isReview) =>
                {
                    if (!isReview)
                    {
                        GameInstance.Instance.ResetNetworkEnvironment("https://stage-webserver.example", false);
                    }
                    StartCoroutine(PreparePrerequisites());
                    GameInstance.Instance.GlobalObjects.GameInitializer.ShowTitleScreen();
                });
            }
            else
            {
                // With the key present, an "OLD" value only sets OldPatchDownload and the
                // environment is left unchanged.
                if (versions[2441364974] == "OLD")
                {
                    GameInstance.Instance.OldPatchDownload = true;
                }
                StartCoroutine(PreparePrerequisites());
                GameInstance.Instance.GlobalObjects.GameInitializer.ShowTitleScreen();
            }
        });
    }

    IEnumerator PreparePrerequisites()
    {
        HideMainButtonsAndShowProgressBar();
        // Cleared first so the wait loop below cannot pass on a flag left over from an earlier
        // load.
        GameInstance.Instance.ResourceManager.LoadPatchDone = false;

        if (ResourceManager.LoadThroughAssetBundle)
        {
            // The coroutine finishing alone is not taken as done: LoadPatchDone is then polled
            // each frame, followed by a wait for the intro scenes to end.
            yield return StartCoroutine(GameInstance.Instance.ResourceManager.LoadAssetsFromPatchServer());

            while (!GameInstance.Instance.ResourceManager.LoadPatchDone)
            {
                yield return null;
            }

            while (LoadingScene.IsLoadingSceneShowing)
            {
                yield return null;
            }

            // Brings back the revision label that StartLoadingScene hides.
            RevisionNumberLabel.gameObject.SetActive(true);
        }
        ShowMainButtonsAndHideProgressBar();
        ChangeLanguaugeButtonObject.gameObject.SetActive(true);
        yield return null;
    }

    /// <summary>
    /// Only deactivates the logout, reset and start buttons; nothing else is shown here.
    /// </summary>
    public void HideMainButtonsAndShowProgressBar()
    {
        LogoutButton.gameObject.SetActive(false);
        ResetAccountButton.gameObject.SetActive(false);
        StartGameButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows no buttons itself; it only starts LoginEnable.
    /// </summary>
    public void ShowMainButtonsAndHideProgressBar()
    {
        StartCoroutine(LoginEnable());
    }

    IEnumerator LoginEnable()
    {
        if (ResourceManager.LoadThroughAssetBundle)
        {
            // With asset bundles the touch prompt appears one second after loading completes;
            // otherwise it appears at once.
            yield return new WaitForSeconds(1f);
        }
        TouchTheScreenTexture.alpha = 1f;
        loginIsAvailable = true;
        ExternalInputController.Instance.ResetEscapeKeyEvent();

    }

    public void OnStartClicked()
    {
		// Kills every running HOTween tween before the login procedure takes over.
		HOTween.Kill();
		// platformType stays at Test throughout this class.
		LoginProcedure.StartGame(loginIsAvailable, platformType);
	}

    public void OnResetAccountClicked_DEV()
    {
        UiWinSimpleConfirm.CreateB1(ConstString.UI_QuestionForResetAccount, () =>
        {
            // The reset runs only if the player confirms the question popup.
            buttonHandler.ResetAccount(platformType);
        });
    }

    public void OnLogOut()
    {
        buttonHandler.LogOut();
    }
    void SetRevisionNumberLabel()
    {
        // The label's text is always blank; this class only changes its visibility elsewhere.
        RevisionNumberLabel.text = string.Empty;
    }

    #endregion

    public void OnSkipButtonClicked()
    {
        SkipButton.SetActive(false);
        // This only requests a stop: the loading coroutine finishes its current fade first, and
        // the request is ignored when no intro is showing.
        LoadingScene.StopLoadingScene();
    }
    public void OnButtonClicked_LanguageSetting()
    {
        UiWinLanguageSettingPopup.Create();
    }
}
