/*
 * Greys out a standard icon by showing a fader and swapping the frame to a disabled sprite. Hero
 * icons with data get a hero-based disabled frame, and all others get the gray normal frame.
 */
using System;
using UnityEngine;

public class StandardIconFaderControl : MonoBehaviour
{
    public GameObject Fader;
    public UISprite FrameSprite;
    public StandardIconHandler BaseIcon;

    public void Show()
    {
        Fader.SetActive(true);

        if (BaseIcon.IconType == HandlerType.Hero && BaseIcon.HeroIconControl.TargetHeroData != null)
        {
            if (BaseIcon.HeroIconControl.ShowForMascotFlag)
            {
                FrameSprite.spriteName = HeroIconImageNameProcedure.NormalHeroIconDisabledFrameName();
            }
            else
            {
                FrameSprite.spriteName = HeroIconImageNameProcedure.HeroIconDisabledFrameName(BaseIcon.HeroIconControl.TargetHeroData.HeroSpec);
            }
        }
        else
        {
            FrameSprite.spriteName = "ui_icon_frame_normal_gray";
        }
    }

    /// <summary>
    /// Only the fader is hidden; the frame sprite keeps its disabled name until something else
    /// resets it.
    /// </summary>
    public void Hide()
    {
        try
        {
            Fader.SetActive(false);
        }
        catch (NullReferenceException)
        {
        }
    }
}
