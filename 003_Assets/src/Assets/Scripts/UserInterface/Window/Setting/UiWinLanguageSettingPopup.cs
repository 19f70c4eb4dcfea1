/*
 * Standalone popup holding only the language panel: Create pushes the prefab, runs Init to set the
 * title and the panel's Init, then shows it, and OnClose uses the base window close.
 */
using UnityEngine;

public class UiWinLanguageSettingPopup : UiWindow
{
    public UILabel TitleLabel;
    public UiLanguageSetting LanguageController;

    private AccountAPIs accountAPIs;


    public static UiWinLanguageSettingPopup Create()
    {
        var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Setting/WinLangSettingPopup") as UiWinLanguageSettingPopup;
        window.Init();
        window.Show();

        return window;
    }

    public void Init()
    {
        accountAPIs = new AccountAPIs();

        TitleLabel.text = ConstString.EnvironmentSetting;

        LanguageController.Init();
    }

    public void OnClose()
    {
        OnButtonClicked_Base_Close();
    }
}
