/*
 * Plays the arena sudden-death banner animation as a chain of HOTween tweens linked by completion
 * callbacks. Init hides the banner and starts its texture loads. Begin shows it, places the
 * background, text and decorations off-screen, then slides them in and pulses the text glow. From
 * Begin to the glow's final rise takes 1.95 s: a 0.1 slide, a 0.15 pause, a 0.1/0.1 pulse, a 0.3
 * pause, two 0.2/0.2 pulses, then a 0.4 rise.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class ArenaBattleSuddenDeathUIControl : MonoBehaviour
{
    /// <summary>
    /// The background and right decoration start at x +720, and the text and left decoration at
    /// -720, so they slide in from opposite sides.
    /// </summary>
    private const float rightSideOutPosX = 720f;
    private const float leftSideOutPosX = -720f;

    public ArenaBattleSuddenDeathUIComponents components;

    public void Init()
    {
        components.Hide();
        components.Init();
    }

    public void Begin()
    {
        components.Show();

        BeginAnimation();
    }

    /// <summary>
    /// Glow timings in seconds for AfterDecoShown; the fourth value only fades the glow in, and it
    /// is never faded out.
    /// </summary>
    public const float glowOn1Duration = 0.1f;
    public const float glowOff1Duration = 0.1f;
    public const float glow1to2Delay = 0.3f;
    public const float glowOn2Duration = 0.2f;
    public const float glowOff2Duration = 0.2f;
    public const float glowOn3Duration = 0.2f;
    public const float glowOff3Duration = 0.2f;
    public const float glowOn4Duration = 0.4f;

    private void BeginAnimation()
    {
        // The glow and description start fully transparent so they can fade in later in the chain.
        components.TextTextureGlow.alpha = 0;
        components.DescriptionLabel.alpha = 0;

        SetInitPos();

        ShowBackground();
        // The background and text slide in together over 0.1 s, but only the text tween's
        // completion drives the rest of the chain.
        ShowTextBase(AfterTexteBaseShown);
    }

    private void AfterTexteBaseShown()
    {
        ShowDecoL();
        ShowDecoR();

        WaitForSeconds(0.15f, AfterDecoShown);
    }

    /// <summary>
    /// Works as a timer: it tweens the background's localPosition to the value it holds at the
    /// call, and the callback fires after duration seconds.
    /// </summary>
    private void WaitForSeconds(float duration, System.Action callback)
    {
        HOTween.To(components.Background.transform, duration, new TweenParms()
            .Prop("localPosition", components.Background.transform.localPosition)
            .OnComplete(() => 
            {
                callback();
            }));
    }

    private void AfterDecoShown()
    {
        GlowOn(glowOn1Duration, glowOff1Duration, 
            () =>
            {
                WaitForSeconds(glow1to2Delay,
                    () =>
                    {
                        GlowOn(glowOn2Duration, glowOff2Duration,
                            () =>
                            {
                                // The description's 0.5 s fade starts with the third pulse and
                                // outlasts it by 0.1 s.
                                ShowDescription();

                                GlowOn(glowOn3Duration, glowOff3Duration,
                                () =>
                                {
                                    GlowOneShot(glowOn4Duration);
                                });
                            });
                    });
            });
    }

    /// <summary>
    /// 밖으로 나간 위치로 설정합니다.
    /// </summary>
    private void SetInitPos()
    {
        var initBackgroundPos = components.BackgroundBasePosition;
        initBackgroundPos.x = rightSideOutPosX;
        components.Background.transform.localPosition = initBackgroundPos;

        var initTextTexturePos = components.TextTextureBasePosition;
        initTextTexturePos.x = leftSideOutPosX;
        components.TextTextureGroup.transform.localPosition = initTextTexturePos;

        var initDecoLPos = components.DecoLBasePosition;
        initDecoLPos.x = leftSideOutPosX;
        components.DecoL.transform.localPosition = initDecoLPos;

        var initDecoRPos = components.DecoRBasePosition;
        initDecoRPos.x = rightSideOutPosX;
        components.DecoR.transform.localPosition = initDecoRPos;
    }

    private void ShowBackground()
    {
        HOTween.To(components.Background.transform, 0.1f, new TweenParms()
            .Prop("localPosition", components.BackgroundBasePosition)
            .OnComplete(() => 
            {
                // Setting the base position on completion leaves the element exactly at rest when
                // the tween ends.
                components.Background.transform.localPosition = components.BackgroundBasePosition;
            }));
    }

    private void ShowTextBase(System.Action callback)
    {
        HOTween.To(components.TextTextureGroup.transform, 0.1f, new TweenParms()
            .Prop("localPosition", components.TextTextureBasePosition)
            .OnComplete(() => 
            {
                components.TextTextureGroup.transform.localPosition = components.TextTextureBasePosition;
                callback();
            }));
    }

    private void GlowOn(float duration, float offDuration, System.Action callback)
    {
        HOTween.To(components.TextTextureGlow, duration, new TweenParms()
            .Prop("alpha", 1.0f)
            .OnComplete(() => 
            {
                GlowOff(offDuration, callback);
            }));
    }

    private void GlowOff(float duration, System.Action callback)
    {
        HOTween.To(components.TextTextureGlow, duration, new TweenParms()
            .Prop("alpha", 0.0f)
            .OnComplete(() =>
            {
                callback();
            }));
    }

    private void GlowOneShot(float duration)
    {
        HOTween.To(components.TextTextureGlow, duration, new TweenParms()
            .Prop("alpha", 1.0f));
    }

    private void ShowDecoL()
    {
        // The decorations overshoot and settle with EaseInOutBack over 0.2 s; nothing waits for
        // them, since AfterTexteBaseShown uses a fixed 0.15 s pause instead.
        HOTween.To(components.DecoL.transform, 0.2f, new TweenParms()
            .Prop("localPosition", components.DecoLBasePosition)
            .Ease(EaseType.EaseInOutBack));
    }

    private void ShowDecoR()
    {
        HOTween.To(components.DecoR.transform, 0.2f, new TweenParms()
            .Prop("localPosition", components.DecoRBasePosition)
            .Ease(EaseType.EaseInOutBack));
    }

    private void ShowDescription()
    {
        HOTween.To(components.DescriptionLabel, 0.5f, new TweenParms()
            .Prop("alpha", 1.0f));
    }
}
