/*
 * Keeps at most one notification effect per actor. Create first clears the current effect, then
 * instantiates the prefab under the view texture of the actor's level, sets its type and
 * initializes it for that level's screen type. It then lets CheckVisibility decide whether the
 * effect stays shown. The effect object removes itself after its lifetime, or is removed through
 * Clear.
 */
using UnityEngine;

/// <summary>
/// The short effect over an actor's head (level up, exp, gold ...): created from its prefab "UI2/HeadEvent/NotificationEffect".
/// </summary>
public class NotificationEffectManager : HeadEventItemManagerBase
{
	public NotificationEffectManager(Actor targetActor) : base(targetActor)
	{
	}

	private NotificationEffect Effect
	{
		get { return RepresentativeEvent as NotificationEffect; }
		set { RepresentativeEvent = value; }
	}

	public NotificationEffect Create(NotificationEffectType type)
	{
		Clear();

		UITexture targetGroup = MainViewTargetGroupController.Instance.GetViewTextureOfLevel(TargetActor.ContainingLevel);
		Effect = CommonProcedure.CreateInstanceUnder<NotificationEffect>(targetGroup.gameObject, "UI2/HeadEvent/NotificationEffect");
		// The type is set before Initialize, so the sprite already has its name when Initialize
		// shows it.
		Effect.Type = type;

		ScreenType screenType = ScreenTypeProcedure.GetScreenType(TargetActor.ContainingLevel);
		Effect.Initialize(TargetActor, screenType, HeadEventType.NotificationEffect);
		CheckVisibility();
		return Effect;
	}

	public override void Clear()
	{
		if (Effect == null)
			return;

		Effect.Remove();
		Effect = null;
	}

	protected override bool CanBeShown()
	{
		// Effects stay hidden while the actor's tavern head event reports Disabled.
		return TargetActor != null && TargetActor.TavernHeadEvent.GetCurrentType() != HeadEventType.Disabled;
	}

	protected override void Show()
	{
		if (Effect != null)
			Effect.Show();
	}

	protected override void Hide()
	{
		if (Effect != null)
			Effect.Hide();
	}
}
