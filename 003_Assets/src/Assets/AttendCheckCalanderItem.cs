/*
 * Fills one cell of an attendance calendar from an AttendSpec: the day number, a reward picture,
 * and either a reward count or a localized reward name. UpdateFrom(AttendSpec) resets the cell to
 * its unchecked look and then, by reward type, hands off to one of three private UpdateFrom
 * overloads. Each overload shows exactly one of IconSprite or HeroTexture. CheckItem only switches
 * the check mark and background, so it must run after UpdateFrom for the same cell, because
 * UpdateFrom resets both.
 */
using System;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class AttendCheckCalanderItem : MonoBehaviour
{
    /// <summary>
    /// Background sprite names: UpdateFrom(AttendSpec) applies the unchecked one on every refresh,
    /// and only CheckItem applies the checked one.
    /// </summary>
    private const string checkedBackgroundSpriteName = "ui_img_checkbox_slot2";
    private const string uncheckedBackgroundSpriteName = "ui_img_checkbox_slot1";

    public UILabel DayLabel;
    public UILabel RewardLabel;
    public GameObject ItemRewardGroup;
    public UILabel ItemRewardLabel;
    public UISprite IconSprite;
    public UITexture HeroTexture;
    public UISprite BackgroundSprite;
    public UISprite CheckSprite;
    
    public void UpdateFrom(AttendSpec spec)
    {
        // Resetting the check mark and background first lets a reused cell show a new spec without
        // keeping an earlier CheckItem state.
        CheckSprite.gameObject.SetActive(false);
        this.BackgroundSprite.spriteName = uncheckedBackgroundSpriteName;
        DayLabel.text = spec.Day.ToString();
        
        switch (spec.RewardType)
        {
            case CostType.GOLD:
            case CostType.GEM:
            case CostType.SPECIALTICKET:
            case CostType.STAMINA:
                this.UpdateFrom(spec.RewardType);
                // The "#,##0" format adds group separators and drops decimals, so 1500 becomes
                // "1,500" and 0 becomes "0"; the separator follows the current culture.
                RewardLabel.text = spec.RewardCount.ToString("#,##0");
                ItemRewardGroup.SetActive(false);
                break;
            case CostType.ITEM:
                this.UpdateFrom(spec.RewardItemRarity);
                RewardLabel.text = string.Empty;
                ItemRewardGroup.SetActive(true);
                // The item's display name comes from the attendance language table, looked up by
                // spec.UiName.
                ItemRewardLabel.text = GameInstance.Instance.AttendUiNameLang.FindByName(spec.UiName);
                break;
            case CostType.HONORHERO:
                // spec.RewardHonorHero is passed as the isHero flag, which chooses between the two
                // texture sets in the HeroGrade overload.
                this.UpdateFrom(spec.RewardHeroGrade, spec.RewardHonorHero);
                RewardLabel.text = string.Empty;
                ItemRewardGroup.SetActive(true);
                ItemRewardLabel.text = GameInstance.Instance.AttendUiNameLang.FindByName(spec.UiName);
                break;
            default:
                // Any other reward type throws, so a new CostType needs its own case before specs
                // using it reach this cell.
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Shows the icon and hides the texture, then picks a sprite for the currency; a cost type
    /// without a case keeps the spriteName the sprite already had.
    /// </summary>
    private void UpdateFrom(CostType costType)
    {
        HeroTexture.gameObject.SetActive(false);
        IconSprite.gameObject.SetActive(true);
        switch (costType)
        {
            case CostType.GOLD:
                IconSprite.spriteName = "coinicon";
                break;
            case CostType.GEM:
                IconSprite.spriteName = "jewelicon";
                break;
            case CostType.STAMINA:
                IconSprite.spriteName = "staminaicon";
                break;
            case CostType.SPECIALTICKET:
                IconSprite.spriteName = "mileageicon";
                break;
        }
    }

    /// <summary>
    /// Shows the texture and hides the icon, then starts a load for PERFECT, PRECIOUS or UNIQUE;
    /// for any other rarity no load starts and mainTexture is left untouched.
    /// </summary>
    private void UpdateFrom(Rarity rarity)
    {
        HeroTexture.gameObject.SetActive(true);
        IconSprite.gameObject.SetActive(false);
        if (rarity == Rarity.PERFECT)
        {
            // The coroutine runs on this component, so Unity requires its GameObject to be active,
            // and the image arrives when the coroutine finishes, not when UpdateFrom returns.
            this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_3item"));
        }
        else if (rarity == Rarity.PRECIOUS)
        {
            this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_4item"));
        }
        else if (rarity == Rarity.UNIQUE)
        {
            this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_5item"));
        }
    }

    /// <summary>
    /// With isHero false, one texture family covers NORMAL through UNIQUE; with isHero true, the
    /// other family covers only PERFECT, PRECIOUS and UNIQUE, so NORMAL with isHero true starts no
    /// load.
    /// </summary>
    private void UpdateFrom(HeroGrade grade, bool isHero)
    {
        HeroTexture.gameObject.SetActive(true);
        IconSprite.gameObject.SetActive(false);
        if (!isHero)
        {
            if (grade == HeroGrade.NORMAL)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_1hero"));
            }
            else if (grade == HeroGrade.PERFECT)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_3hero"));
            }
            else if (grade == HeroGrade.PRECIOUS)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_4hero"));
            }
            else if (grade == HeroGrade.UNIQUE)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_5hero"));
            }
        }
        else
        {
            if (grade == HeroGrade.PERFECT)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_h3hero"));
            }
            else if (grade == HeroGrade.PRECIOUS)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_h4hero"));
            }
            else if (grade == HeroGrade.UNIQUE)
            {
                this.StartCoroutine(GameInstance.Instance.TextureResourceManager.SetTextureCoroutine(HeroTexture, "ui_img_shop_item_h5hero"));
            }
        }
    }

    public void CheckItem()
    {
        CheckSprite.gameObject.SetActive(true);
        this.BackgroundSprite.spriteName = checkedBackgroundSpriteName;
    }
}
