/*
 * Slides a bottom menu's contents with HOTween, over 0.2 seconds, between where they sat at Awake
 * and a point HiddenOffsetY lower. MenuStatus holds the last requested state, not whether the
 * slide has finished.
 */
using Holoville.HOTween;
using UnityEngine;

// A menu at the bottom of a screen that slides out of sight and back.
public class BottomMenuBase : MonoBehaviour
{
    private const float slideDuration = 0.2f;

    public Transform Contents;
    public float HiddenOffsetY = -200f;

    private Vector3 shownPosition;
    private Tweener slideTween;

    public bool MenuStatus { get; private set; }

    protected virtual void Awake()
    {
        // Captured once, so a subclass that overrides Awake must call base.Awake.
        shownPosition = Contents.localPosition;
        MenuStatus = true;
    }

    public virtual void ShowBottomMenu()
    {
        MenuStatus = true;
        SlideTo(shownPosition);
    }

    public virtual void HideBottomMenu()
    {
        MenuStatus = false;
        // With the default -200, contents at y 40 slide to y -160.
        SlideTo(shownPosition + new Vector3(0f, HiddenOffsetY, 0f));
    }

    private void SlideTo(Vector3 position)
    {
        // A running slide is killed first so two tweens do not fight over localPosition; a quick
        // hide then show starts from wherever the contents are.
        if (slideTween != null && !slideTween.isComplete)
            slideTween.Kill();

        slideTween = HOTween.To(Contents, slideDuration, new TweenParms().Prop("localPosition", position));
    }
}
