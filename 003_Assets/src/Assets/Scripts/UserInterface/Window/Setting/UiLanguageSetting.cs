/*
 * Language choice panel for the settings screens. Init marks the current game language by calling
 * that language's click method. A click highlights the matching sprite and saves the choice in the
 * shared setting holder. If the choice differs from the running game language, it shows a restart
 * notice whose OK quits the app. The notice text comes from the freshly saved setting, so it
 * appears in the chosen language. KoreanClicked also asks the server to change the account
 * language and shows the notice only from that request's callback.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiLanguageSetting : MonoBehaviour
{
    public UILabel TitleLabel;
    public UISprite EnglishSprite;
    public UISprite KoreanSprite;
    public UISprite IndonesianSprite;
    public UISprite JapaneseSprite;
    public UISprite ChineseSimplifiedSprite;

    /// <summary>
    /// Indexed by the integer value of LanguageType; element i must be the button for the language
    /// whose enum value is i.
    /// </summary>
    public UISprite[] LanguageSprites;

    /// <summary>
    /// Shared setting storage from GameInstance, looked up on every access.
    /// </summary>
    private SettingHolder holder
    {
        get { return GameInstance.Instance.GlobalObjects.SettingHolder; }
    }

    public void Init()
    {
        TitleLabel.text = ConstString.Language;
        // For languages routed through LanguageButtonClicked, the value matches the running one,
        // so the same value is saved again and no restart notice appears. Languages not listed
        // leave every sprite unchanged.
        switch(GameInstance.Instance.Language)
        {
            case LanguageType.English:
                OnButtonClicked_English();
                break;
            case LanguageType.Korean:
                OnButtonClicked_Korean();
                break;
            case LanguageType.Chinese:
                OnButtonClicked_Chinese();
                break;
            case LanguageType.Japanese:
                OnButtonClicked_Japanese();
                break;
            case LanguageType.Indonesian:
                OnButtonClicked_Indonesian();
                break;
        }
    }

    public void OnButtonClicked_English()
    {
        LanguageButtonClicked(Inn.Network.API.Definitions.Types.LanguageType.English);
    }

    public void OnButtonClicked_Korean()
    {
        LanguageButtonClicked(Inn.Network.API.Definitions.Types.LanguageType.Korean);
    }

    public void OnButtonClicked_Chinese()
    {
        LanguageButtonClicked(Inn.Network.API.Definitions.Types.LanguageType.Chinese);
    }

    /// <summary>
    /// Does not highlight or save a language; it only opens a fixed notification.
    /// </summary>
    public void OnButtonClicked_Japanese()
    {
        UiWinSimpleNotification.CreateA1("日本語版はすぐになります");
    }

    public void OnButtonClicked_Indonesian()
    {
        LanguageButtonClicked(Inn.Network.API.Definitions.Types.LanguageType.Indonesian);
    }

    /// <summary>
    /// 언어 설정 버튼 클릭시 색상 변경 이벤트
    /// 오직 사용자의 설정에 의해 이벤트를 발생 시키므로 저장소의 값은 호출 발생 없이 바로 저장한다
    /// </summary>
    private void LanguageButtonClicked(LanguageType languageType)
    {
        // Example: if languageType casts to 2, LanguageSprites[2] gets the on sprite and every
        // other element the off sprite; a value at or past Length highlights nothing.
        for(int i = 0; i < this.LanguageSprites.Length; i++)
        {
            if(i == (int)languageType)
            {
                this.LanguageSprites[i].spriteName = "ui_img_button_divide";
            }
            else
            {
                this.LanguageSprites[i].spriteName = "ui_img_button_divide_off";
            }
        }

        // Saved before the comparison below, so Terminate reads this new value.
        this.holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.Language, (int)languageType);

        // Choosing the language already running only saves and re-highlights; any other choice
        // leads to the restart notice.
        if(GameInstance.Instance.Language != languageType)
        {
            Terminate();
        }
    }

    /// <summary>
    /// Updates only the English and Korean sprites and stores the literal 1; the restart notice
    /// waits for the ChangeLanguage callback.
    /// </summary>
    public void KoreanClicked()
    {
        KoreanSprite.spriteName = "ui_img_button_divide";
        EnglishSprite.spriteName = "ui_img_button_divide_off";

        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.Language, 1);

        if (GameInstance.Instance.Language != Inn.Network.API.Definitions.Types.LanguageType.Korean)
        {
            GameInstance.Instance.Network.Account.ChangeLanguage(Inn.Network.API.Definitions.Types.LanguageType.Korean, delegate ()
            {
                Terminate();
            });
        }
    }

    /// <summary>
    /// 재시작 유도 종료 이벤트
    /// </summary>
    private void Terminate()
    {
        var msg = string.Empty;
        // Reads the just-saved value back from storage, not GameInstance.Instance.Language, which
        // this class does not update.
        var language = (Inn.Network.API.Definitions.Types.LanguageType)(int)holder.GetSettingValue(SettingDataLocalStorage.SettingTypes.Language);
        switch(language)
        {
            case Inn.Network.API.Definitions.Types.LanguageType.Korean:
                msg = "언어 설정을 변경하기 위해 게임을 재시작해주세요.";
                break;

            case Inn.Network.API.Definitions.Types.LanguageType.English:
                msg = "Please restart game to change the language settings.";
                break;

            case Inn.Network.API.Definitions.Types.LanguageType.Chinese:
                msg = "在更改语言设置后请重新登录游戏";
                break;

            // Japanese and any unlisted value show the English text.
            case Inn.Network.API.Definitions.Types.LanguageType.Japanese:
                msg = "Please restart game to change the language settings.";
                break;

            case Inn.Network.API.Definitions.Types.LanguageType.Indonesian:
                msg = "Silakan restart game untuk mengganti settingan bahasa.";
                break;

            default:
                msg = "Please restart game to change the language settings.";
                break;
        }

        // Closing the notice by its button or by escape (CreateA1 binds escape to OK) terminates
        // the app.
        UiWinSimpleNotification.CreateA1(msg, delegate ()
        {
            GameInstance.TerminateApplication();
        });
    }
}
