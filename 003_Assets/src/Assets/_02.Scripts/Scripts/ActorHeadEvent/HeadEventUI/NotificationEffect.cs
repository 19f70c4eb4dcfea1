using UnityEngine;

/// <summary>
/// A short effect over an actor's head; its sprite is named after its type, and it goes away after a while.
/// </summary>
public class NotificationEffect : HeadEventUIBase
{
	public UISprite EffectSprite;
	public float LifeTimeSec = 1.5f;

	private NotificationEffectType type;
	private float elapsedSec;

	public NotificationEffectType Type
	{
		get { return type; }
		set
		{
			type = value;
			EffectSprite.spriteName = "HeadEvent_" + value;
		}
	}

	public override void SetDepth()
	{
		EffectSprite.depth = BaseMinDepth;
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		SetDepth();
	}

	public override void Hide()
	{
		gameObject.SetActive(false);
	}

	protected override void UpdateChild()
	{
		elapsedSec += Time.deltaTime;
		if (elapsedSec >= LifeTimeSec)
			Remove();
	}
}
