/*
 * Push notification on/off toggle for the settings screen. Init shows the stored PushNoti value by
 * calling the matching click method. Each click method swaps the two sprites and writes 1 or 0
 * back to the shared setting holder.
 */
using UnityEngine;

using PushSetting = SettingDataLocalStorage.SettingTypes;

public class UiPushNotifySetting : MonoBehaviour
{

    public UILabel TitleLabel;

    public UISprite ONSprite;
    public UISprite OFFSprite;
    public UILabel ONLabel;
    public UILabel OFFLabel;

    private SettingHolder holder
    {
        get { return GameInstance.Instance.GlobalObjects.SettingHolder; }
    }

    public void Init()
    {
        TitleLabel.text = ConstString.PushNotification;
        ONLabel.text = ConstString.SoundON;
        OFFLabel.text = ConstString.SoundOFF;

        long pushOn = holder.GetSettingValue(PushSetting.PushNoti);
        // Values other than 1 and 0 leave both sprites as the prefab has them and write nothing.
        switch(pushOn)
        {
            // case 1: on
            case 1:
                PushONClicked();
                break;

            // case 0: off
            case 0:
                PushOFFClicked();
                break;
        }
    }

    /// <summary>
    /// Push알림 버튼 On/Off 결정 이벤트
    /// </summary>
    public void PushONClicked()
    {
        // Writes the setting at once; when reached from Init, it saves the value that was already
        // stored.
        ONSprite.spriteName = "ui_img_button_divide";
        OFFSprite.spriteName = "ui_img_button_divide_off";

        holder.SetSettingValue(PushSetting.PushNoti, 1);
    }

    public void PushOFFClicked()
    {
        OFFSprite.spriteName = "ui_img_button_divide";
        ONSprite.spriteName = "ui_img_button_divide_off";

        holder.SetSettingValue(PushSetting.PushNoti, 0);
    }
}
