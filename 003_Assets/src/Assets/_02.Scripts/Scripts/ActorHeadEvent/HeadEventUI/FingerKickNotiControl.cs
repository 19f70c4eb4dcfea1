/*
 * Creates one notice object under the view texture of the hero's level, at a fixed height above
 * the hero, and destroys it again. Show does nothing while a notice exists, while the hero has no
 * level, or when the instance could not be made. Hide clears the reference so that a later Show
 * builds a new notice. The position is set once, when the notice is created.
 */
using UnityEngine;

// The "tap here" notice over a hero that can be finger-kicked.
public class FingerKickNotiControl
{
    private const string prefabPath = "UI2/HeadEvent/FingerKickNoti";
    private const float headHeight = 2.2f;

    private readonly HeroActor actor;
    private GameObject noti;

    public FingerKickNotiControl(HeroActor actor)
    {
        this.actor = actor;
    }

    public void Show()
    {
        if (noti != null || actor.ContainingLevel == null)
            return;

        var level = actor.ContainingLevel;
        var texture = MainViewTargetGroupController.Instance.GetViewTextureOfLevel(level);
        noti = CommonProcedure.CreateInstanceUnder(texture.gameObject, prefabPath);
        if (noti == null)
            return;

        noti.transform.localScale = Vector3.one;
        noti.transform.localPosition = UiProcedure.WorldToMainRenderTextureRelative(
            noti.transform, ScreenTypeProcedure.GetScreenType(level), actor.Position + new Vector3(0f, headHeight, 0f));
    }

    public void Hide()
    {
        if (noti == null)
            return;

        Object.Destroy(noti);
        noti = null;
    }
}
