using UnityEngine;

/// <summary>
/// Low, normal and high quality toggle, stored as 0, 1 and 2.
/// </summary>
public class UiResolutionSetting : MonoBehaviour
{
    public UILabel TitleLabel;
    public UISprite LowSprite;
    public UISprite NormalSprite;
    public UISprite HighSprite;
    public UILabel LowLabel;
    public UILabel NormalLabel;
    public UILabel HighLabel;

    private SettingHolder holder
    {
        get { return GameInstance.Instance.GlobalObjects.SettingHolder; }
    }

    public int ScreenSetting
    {
        get;
        private set;
    }

    public void Init()
    {
        TitleLabel.text = ConstString.Resolution;
        LowLabel.text = ConstString.ResolutionLow;
        NormalLabel.text = ConstString.ResolutionNormal;
        HighLabel.text = ConstString.ResolutionHigh;

        long quality = holder.GetSettingValue(SettingDataLocalStorage.SettingTypes.Resolution);
        // Values outside 0 to 2 leave both the quality level and the sprites untouched.
        if(quality >= 0 && quality <= 2)
        {
            // Init reuses the click handlers, so opening the panel reapplies the stored quality
            // level as well as the sprites.
            switch (quality)
            {
                case 0:
                    this.LowResolutionClicked();
                    break;

                case 1:
                    this.NormalResolutionClicked();
                    break;

                case 2:
                    this.HighResolutionClicked();
                    break;
            }
        }
    }

    /// <summary>
    /// 해상도 낮음 클릭 세팅
    /// 오직 사용자의 설정에 의해 이벤트를 발생 시키므로 저장소의 값에 대한 접근 없이 바로 저장함
    /// </summary>
    public void LowResolutionClicked()
    {
        // The order is the same in all three handlers: save, apply the quality level, then update
        // the sprites.
        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.Resolution, 0);
        ResolutionSetting.SetLowQuality();
        LowSprite.spriteName = "ui_img_button_divide";
        NormalSprite.spriteName = "ui_img_button_divide_off";
        HighSprite.spriteName = "ui_img_button_divide_off";
    }

    /// <summary>
    /// 해상도 보통 클릭 세팅
    /// 오직 사용자의 설정에 의해 이벤트를 발생 시키므로 저장소의 값에 대한 접근 없이 바로 저장함
    /// </summary>
    public void NormalResolutionClicked()
    {
        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.Resolution, 1);
        ResolutionSetting.SetNormalQuality();
        NormalSprite.spriteName = "ui_img_button_divide";
        LowSprite.spriteName = "ui_img_button_divide_off";
        HighSprite.spriteName = "ui_img_button_divide_off";
    }

    /// <summary>
    /// 해상도 높음 클릭 세팅
    /// 오직 사용자의 설정에 의해 이벤트를 발생 시키므로 저장소의 값에 대한 접근 없이 바로 저장함
    /// </summary>
    public void HighResolutionClicked()
    {
        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.Resolution, 2);
        ResolutionSetting.SetHighQuality();
        HighSprite.spriteName = "ui_img_button_divide";
        LowSprite.spriteName = "ui_img_button_divide_off";
        NormalSprite.spriteName = "ui_img_button_divide_off";
    }
}
