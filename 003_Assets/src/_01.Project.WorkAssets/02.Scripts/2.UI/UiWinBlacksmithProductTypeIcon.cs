/*
 * Drives one product-type tab button in the blacksmith UI. Awake sets the label text once from the
 * configured ProductType. SetPushed swaps the background sprite, foreground icon and label color
 * between an "On" and an "Off" look. The label is optional and null-checked, but both sprites are
 * used without a check and must be assigned. A ProductType outside the five handled cases leaves
 * the label text and the foreground icon unchanged.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinBlacksmithProductTypeIcon : MonoBehaviour
{
    /// <summary>
    /// Set on the component before Awake runs, because it picks both the label text and the icon
    /// pair.
    /// </summary>
    public ProductType ProductType;

    public UISprite ButtonBackgroundSprite;
    public UISprite ButtonForegroundSprite;
    public UILabel ButtonLabel;

    /// <summary>
    /// Static and public, so both colors are shared by every button. Each channel is divided by
    /// 255, so this one is about (1.0, 0.94, 0.67).
    /// </summary>
    public static Color PushedTextColor = new Color(255 / 255f, 240 / 255f, 171 / 255f);
    public static Color NotPushedTextColor = new Color(172 / 255f, 127 / 255f, 91 / 255f);

    private void Awake()
    {
        if (ButtonLabel != null)
        {
            switch (ProductType)
            {
                case ProductType.Weapon:
                    ButtonLabel.text = ConstString.UI_BlacksmithProductTypeText_Weapon;
                    break;
                case ProductType.Armor:
                    ButtonLabel.text = ConstString.UI_BlacksmithProductTypeText_Armor;
                    break;
                case ProductType.Equipment:
                    // Equipment maps to the accessory text here and to the gem icon in SetPushed.
                    ButtonLabel.text = ConstString.UI_BlacksmithProductTypeText_Accessory;
                    break;
                case ProductType.Consumable:
                    ButtonLabel.text = ConstString.UI_BlacksmithProductTypeText_NormalConsumable;
                    break;
                case ProductType.Battle_Consumable:
                    ButtonLabel.text = ConstString.UI_BlacksmithProductTypeText_CombatConsumable;
                    break;
            }
        }
    }

    /// <summary>
    /// True applies the "On" background, the pushed text color and the "On" icon, and false applies
    /// the "Off" set. Background and color change for every type, but the icon changes only for the
    /// five listed types.
    /// </summary>
    public void SetPushed(bool isPushed)
    {
        if (isPushed)
        {
            ButtonBackgroundSprite.spriteName = "UI_Btn_WoodOn_01";
            if (ButtonLabel != null)
            {
                ButtonLabel.color = PushedTextColor;
            }

            switch (ProductType)
            {
                case ProductType.Weapon:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoSwordOn_01";
                    break;
                case ProductType.Armor:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoShieldOn_01";
                    break;
                case ProductType.Equipment:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoGemOn_01";
                    break;
                case ProductType.Consumable:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoFoodOn_01";
                    break;
                case ProductType.Battle_Consumable:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoBattleOn_01";
                    break;
            }
        }
        else
        {
            ButtonBackgroundSprite.spriteName = "UI_Btn_WoodOff_01";
            if (ButtonLabel != null)
            {
                ButtonLabel.color = NotPushedTextColor;
            }

            switch (ProductType)
            {
                case ProductType.Weapon:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoSwordOff_01";
                    break;
                case ProductType.Armor:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoShieldOff_01";
                    break;
                case ProductType.Equipment:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoGemOff_01";
                    break;
                case ProductType.Consumable:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoFoodOff_01";
                    break;
                case ProductType.Battle_Consumable:
                    ButtonForegroundSprite.spriteName = "UI_Icn_LogoBattleOff_01";
                    break;
            }
        }
    }
}
