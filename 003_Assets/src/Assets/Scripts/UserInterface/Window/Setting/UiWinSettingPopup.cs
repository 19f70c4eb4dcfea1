/*
 * Main settings popup. Create pushes the prefab and calls Init before Show, so every label and
 * child controller (effect sound, BGM, push, resolution, account connect) is filled before the
 * window appears. The button methods hand off to other code. Logout clears the stored login type
 * and calls the platform logout, and delete asks for confirmation first. The forum button opens a
 * web page chosen by account language, and the language button opens the separate language popup.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 설정창 Window
/// <para> 설정 창 Base </para>
/// </summary>
public class UiWinSettingPopup : UiWindow
{
    public UILabel TitleLabel;
    public UILabel SubTitleLabel;

    public UILabel PolicyButtonLabel;
    public UILabel ForumButtonLabel;
    public UILabel SupportButtonLabel;
    public UILabel LogoutButtonLabel;
    public UILabel DeleteButtonLabel;

    public UILabel AccountIDTitleLabel;
    public UILabel AccountIDLabel;
    public UILabel AccountIDWarningLabel;

    public UiEffectSoundSetting EffectSoundController;
    public UiBGMSetting BGMController;
    public UiPushNotifySetting PushController;
    public UiResolutionSetting ResolutonController;

    public UILabel LanguageButtonTitle;
    public UILabel LanguageSettingButtonTitle;

    public UILabel AccountConnectSubTitleLabel;
    public UiAccountConnectController AccountConnectController;

    public static UiWinSettingPopup Create()
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Setting/WinSettingPopup") as UiWinSettingPopup;
        window.Init();
        window.Show();

        return window;
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        TitleLabel.text = ConstString.EnvironmentSetting;
        SubTitleLabel.text = ConstString.UI_Info;

        PolicyButtonLabel.text = ConstString.MyInfo_Policy_Label_Text;
        ForumButtonLabel.text = ConstString.OfficialForum;
        SupportButtonLabel.text = ConstString.MyInfo_QA;
        LogoutButtonLabel.text = ConstString.Logout;
        DeleteButtonLabel.text = ConstString.AccountDelete;

        // Fixed English text, not taken from ConstString like the other labels.
        AccountIDTitleLabel.text = "Private ID";
        AccountIDLabel.text = GameInstance.Instance.PlayerData.AccountData.PrivateID;
        // The warning text is wrapped in orange BBCode.
        AccountIDWarningLabel.text = BBCodeProcedure.SetBBCode(BBCodeType.Orange, ConstString.UI_PrivateIDNoticeMsg);

        AccountConnectSubTitleLabel.text = ConstString.UI_AccountConnectSubTitle;

        EffectSoundController.Init();
        BGMController.Init();
        // The push and resolution controllers read their stored values here; the resolution one
        // re-applies its quality level each time this popup opens.
        PushController.Init();
        ResolutonController.Init();
        AccountConnectController.Init();

        LanguageSettingButtonTitle.text = ConstString.Language;
        LanguageButtonTitle.text = ConstString.LanguageName;
    }

    public void OnLogoutButtonClicked()
    {
        // LoginType is reset to 0 before the platform logout runs.
        GameInstance.Instance.GlobalObjects.SettingHolder.SetSettingValue(SettingDataLocalStorage.SettingTypes.LoginType, 0);

        PlatformAccountProcedure.Logout();
    }

    public void OnDeleteButtonClicked()
    {
        // Only an OK handler is given, so no escape action is bound and cancel just closes the
        // popup; the account is deleted only after OK.
        UiWinSimpleConfirm.CreateB1(
            ConstString.UI_QuestionForResetAccount,
            delegate ()
            {
                PlatformAccountProcedure.DeleteAccount();
            }
            );
    }

    /// <summary>
    /// Returns the first line of the token file, trimmed, or null when the file is missing or
    /// empty; the file is read as UTF-8 and closed by the using block.
    /// </summary>
    private string TryLoadLocalAccessToken()
    {
        if (File.Exists(GameInstance.Instance.LocalAccountAccessTokenSavePath))
        {
            using (var reader = new StreamReader(GameInstance.Instance.LocalAccountAccessTokenSavePath, System.Text.Encoding.UTF8))
            {
                var line = reader.ReadLine();
                return line == null ? null : line.Trim();
            }
        }

        return null;
    }

    /// <summary>
    /// 언어에 따라 공식 카페 바로가기 연결
    /// </summary>
    public void OnForumButtonClicked()
    {
        var lang = GameInstance.Instance.PlayerData.AccountData.AccountLang;

        // A Korean account language opens the Korean community page; every other language opens
        // the general forum.
        switch (lang)
        {
            case Inn.Network.API.Definitions.Types.LanguageType.Korean:
                Application.OpenURL("http://cafe.example/forum-kr/");
                break;
                
            default:
                Application.OpenURL("https://forum.example/community/");
                break;
        }
    }

    public void OnClose()
    {
        OnButtonClicked_Base_Close();
    }

    public void OnButtonClicked_LanguageChange()
    {
        // Pushes the language popup onto the window stack without closing this window.
        UiWinLanguageSettingPopup.Create();
    }
}
