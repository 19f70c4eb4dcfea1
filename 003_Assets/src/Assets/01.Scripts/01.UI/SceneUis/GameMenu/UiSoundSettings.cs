/*
 * Two on/off toggles, one for background music and one for effect sounds, each backed by a
 * SettingHolder value in which 1 means on and any other value means off. Init sets the labels and
 * replays the matching click handler. Loading the panel therefore restores the sprites and also
 * reapplies the stored state to the sound system. Each handler swaps which sprite looks selected,
 * stores the new value, then drives the sound managers.
 */
using UnityEngine;

public class UiBGMSetting : MonoBehaviour
{
    public UILabel TitleLabel;
    public UISprite ONSprite;
    public UISprite OFFSprite;
    public UILabel ONLabel;
    public UILabel OFFLabel;

    /// <summary>
    /// Read through on every access; the setting holder is not cached here.
    /// </summary>
    private SettingHolder holder
    {
        get
        {
            return GameInstance.Instance.GlobalObjects.SettingHolder;
        }
    }

    public void Init()
    {
        this.TitleLabel.text = ConstString.BGM;
        this.ONLabel.text = ConstString.SoundON;
        this.OFFLabel.text = ConstString.SoundOFF;

        // Only exactly 1 counts as on; 0, or any other stored value, takes the off path.
        if(holder.GetSettingValue(SettingDataLocalStorage.SettingTypes.BGM) == 1)
        {
            SoundONClicked();
        }
        else
        {
            SoundOFFClicked();
        }
    }

    public void SoundONClicked()
    {
        this.ONSprite.spriteName = "ui_img_button_divide";
        this.OFFSprite.spriteName = "ui_img_button_divide_off";

        // The value is stored before PlayBGM is called.
        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.BGM, 1);

        GameInstance.Instance.SoundControl.bgmManager.PlayBGM(BGMType.Tavern);
    }

    public void SoundOFFClicked()
    {
        OFFSprite.spriteName = "ui_img_button_divide";
        ONSprite.spriteName = "ui_img_button_divide_off";

        // Stores 0, then makes the same PlayBGM call as the ON handler; the stored value is the
        // only difference between the two paths.
        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.BGM, 0);

        GameInstance.Instance.SoundControl.bgmManager.PlayBGM(BGMType.Tavern);
    }
}

public class UiEffectSoundSetting : MonoBehaviour
{
    public UILabel TitleLabel;
    public UISprite ONSprite;
    public UISprite OFFSprite;
    public UILabel ONLabel;
    public UILabel OFFLabel;

    private SettingHolder holder
    {
        get
        {
            return GameInstance.Instance.GlobalObjects.SettingHolder;
        }
    }

    public void Init()
    {
        this.TitleLabel.text = ConstString.SoundEffect;
        this.ONLabel.text = ConstString.SoundON;
        this.OFFLabel.text = ConstString.SoundOFF;

        // Same rule as the BGM toggle: only exactly 1 counts as on.
        if (holder.GetSettingValue(SettingDataLocalStorage.SettingTypes.EffectSound) == 1)
        {
            SoundONClicked();
        }
        else
        {
            SoundOFFClicked();
        }
    }

    public void SoundONClicked()
    {
        this.ONSprite.spriteName = "ui_img_button_divide";
        this.OFFSprite.spriteName = "ui_img_button_divide_off";

        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.EffectSound, 1);

        // Both the inn and the dungeon level managers are switched on, and each then gets
        // AdjustSounds.
        GameInstance.Instance.SoundControl.innLevelManager.TurnOn();
        GameInstance.Instance.SoundControl.dungeonLevelManager.TurnOn();

        GameInstance.Instance.SoundControl.innLevelManager.AdjustSounds();
        GameInstance.Instance.SoundControl.dungeonLevelManager.AdjustSounds();
    }

    public void SoundOFFClicked()
    {
        OFFSprite.spriteName = "ui_img_button_divide";
        ONSprite.spriteName = "ui_img_button_divide_off";

        holder.SetSettingValue(SettingDataLocalStorage.SettingTypes.EffectSound, 0);

        // Mirrors the ON handler: both managers are turned off, then adjusted.
        GameInstance.Instance.SoundControl.innLevelManager.TurnOff();
        GameInstance.Instance.SoundControl.dungeonLevelManager.TurnOff();

        GameInstance.Instance.SoundControl.innLevelManager.AdjustSounds();
        GameInstance.Instance.SoundControl.dungeonLevelManager.AdjustSounds();
    }
}
