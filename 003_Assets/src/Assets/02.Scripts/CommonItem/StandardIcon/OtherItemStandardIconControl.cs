/*
 * Renders currency-style rewards (gold, gem, mileage, stamina, friendship points) into the shared
 * standard icon, each as a frame, a fixed sprite and an amount. Every UpdateFrom method follows
 * the same order: store the amount, tag the handler type and clear all parts, hide the base icon,
 * show the frame, then show the amount at the bottom centre and the sprite at full opacity. The
 * AsReward variants run the matching update with zero and then blank both labels, leaving the icon
 * without a number. Clear hides the parts and brings back the base icon but keeps the stored
 * amount.
 */
using System;
using UnityEngine;

public class OtherItemStandardIconControl : MonoBehaviour
{
    public UISprite MainOtherIconSprite;
    public UISprite FrameSprite;
    public UILabel CountLabel;
    public UILabel CountLabelBottom;
    /// <summary>
    /// Amount last passed to an UpdateFrom method; ChangeShowType reads it, so it must be set
    /// before that call.
    /// </summary>
    private int count;

    public StandardIconHandler BaseIcon;

    /// <summary>
    /// Can also be called on its own to move the amount; it activates only the label for the new
    /// location and leaves the other label as it was.
    /// </summary>
    public void ChangeShowType(ItemCountShowLocationType type)
    {
        BaseIcon.SetItemCountLocationType(type);

        if (BaseIcon.ItemCountLocationType == ItemCountShowLocationType.CenterBottom)
        {
            CountLabelBottom.gameObject.SetActive(true);
            // Bottom-centre text uses group separators, so 12345 shows as 12,345 in a culture that
            // uses commas, while the Normal label shows plain digits.
            CountLabelBottom.text = string.Format("{0:n0}", count);
        }
        else if (BaseIcon.ItemCountLocationType == ItemCountShowLocationType.Normal)
        {
            CountLabel.gameObject.SetActive(true);
            CountLabel.text = count.ToString();
        }
    }

    /// <summary>
    /// A NullReferenceException anywhere in this setup is caught and ends it early, leaving
    /// whatever parts were already set.
    /// </summary>
    public void UpdateFromGold(int count)
    {
        try
        {
            this.count = count;
            Clear(HandlerType.Gold);
            BaseIcon.HideBaseIcon();

            // 프레임 표시
            FrameSprite.gameObject.SetActive(true);
            FrameSprite.spriteName = "ui_icon_frame_normal";

            // 기타 아이템 표시
            ChangeShowType(ItemCountShowLocationType.CenterBottom);
            MainOtherIconSprite.gameObject.SetActive(true);
            MainOtherIconSprite.spriteName = "coinicon";
            MainOtherIconSprite.alpha = 1.0f;
        }
        catch (NullReferenceException)
        {
        }
    }

    public void UpdateFromGoldAsReward()
    {
        UpdateFromGold(0);
        // UpdateFromGold(0) activated the bottom label with "0"; blanking both labels keeps that
        // label active but empty.
        CountLabel.text = string.Empty;
        CountLabelBottom.text = string.Empty;
    }

    public void UpdateFromGem(int count)
    {
        this.count = count;
        Clear(HandlerType.Gem);
        BaseIcon.HideBaseIcon();

        // 프레임 표시
        FrameSprite.gameObject.SetActive(true);
        FrameSprite.spriteName = "ui_icon_frame_normal";

        // 기타 아이템 표시
        ChangeShowType(ItemCountShowLocationType.CenterBottom);
        MainOtherIconSprite.gameObject.SetActive(true);
        MainOtherIconSprite.spriteName = "jewelicon";
        MainOtherIconSprite.alpha = 1.0f;
    }

    public void UpdateFromGemAsReward()
    {
        UpdateFromGem(0);
        CountLabel.text = string.Empty;
        CountLabelBottom.text = string.Empty;
    }

    public void UpdateFromMileage(int count)
    {
        this.count = count;
        Clear(HandlerType.Mileage);
        BaseIcon.HideBaseIcon();

        // 프레임 표시
        FrameSprite.gameObject.SetActive(true);
        FrameSprite.spriteName = "ui_icon_frame_normal";

        // 기타 아이템 표시
        ChangeShowType(ItemCountShowLocationType.CenterBottom);
        MainOtherIconSprite.gameObject.SetActive(true);
        MainOtherIconSprite.spriteName = "mileageicon";
        MainOtherIconSprite.alpha = 1.0f;
    }

    public void UpdateFromMileageAsReward()
    {
        UpdateFromMileage(0);
        CountLabel.text = string.Empty;
        CountLabelBottom.text = string.Empty;
    }

    public void UpdateFromStamina(int count)
    {
        this.count = count;
        Clear(HandlerType.Stamina);
        BaseIcon.HideBaseIcon();

        // 프레임 표시
        FrameSprite.gameObject.SetActive(true);
        FrameSprite.spriteName = "ui_icon_frame_normal";

        // 기타 아이템 표시
        ChangeShowType(ItemCountShowLocationType.CenterBottom);
        MainOtherIconSprite.gameObject.SetActive(true);
        MainOtherIconSprite.spriteName = "staminaicon";
        MainOtherIconSprite.alpha = 1.0f;
    }

    public void UpdateFromStaminaAsReward()
    {
        UpdateFromStamina(0);
        CountLabel.text = string.Empty;
        CountLabelBottom.text = string.Empty;
    }
    
    public void UpdateFromFriendshipPoint(int count)
    {
        this.count = count;
        Clear(HandlerType.Stamina);
        BaseIcon.HideBaseIcon();

        // 프레임 표시
        FrameSprite.gameObject.SetActive(true);
        FrameSprite.spriteName = "ui_icon_frame_normal";

        // 기타 아이템 표시
        ChangeShowType(ItemCountShowLocationType.CenterBottom);
        MainOtherIconSprite.gameObject.SetActive(true);
        MainOtherIconSprite.spriteName = "friendshipicon";
        MainOtherIconSprite.alpha = 1.0f;
    }

    private void Clear(HandlerType handlerType)
    {
        BaseIcon.SetIconType(handlerType);

        Clear();
    }

    /// <summary>
    /// Runs only when BaseIcon is set; the amount field is not reset here.
    /// </summary>
    public void Clear()
    {
        if (BaseIcon != null && BaseIcon.gameObject != null)
        {
            MainOtherIconSprite.gameObject.SetActive(false);
            FrameSprite.gameObject.SetActive(false);
            CountLabel.gameObject.SetActive(false);
            CountLabelBottom.gameObject.SetActive(false);

            BaseIcon.ShowBaseIcon();
            BaseIcon.ShowContents();
        }
    }
}
