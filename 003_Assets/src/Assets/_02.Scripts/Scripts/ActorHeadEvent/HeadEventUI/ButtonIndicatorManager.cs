/*
 * Keeps at most one indicator per actor: Create removes the old one, then instantiates the prefab
 * for the type under the view texture of the actor's level. It sets the new one up for that
 * level's screen and shows or hides it at once. It stays hidden while the actor's tavern head
 * event is Disabled.
 */
using UnityEngine;

/// <summary>
/// The button over an actor's head (one at a time): created from its prefab "UI2/HeadEvent/ButtonIndicator_&lt;type&gt;".
/// </summary>
public class ButtonIndicatorManager : HeadEventItemManagerBase
{
	public ButtonIndicatorManager(Actor targetActor) : base(targetActor)
	{
	}

	private ButtonIndicator Indicator
	{
		get { return RepresentativeEvent as ButtonIndicator; }
		set { RepresentativeEvent = value; }
	}

	public ButtonIndicator Create(ButtonIndicatorType type)
	{
		Clear();

		UITexture targetGroup = MainViewTargetGroupController.Instance.GetViewTextureOfLevel(TargetActor.ContainingLevel);
		// The enum's name is appended, so each ButtonIndicatorType needs a prefab of exactly that
		// name.
		Indicator = CommonProcedure.CreateInstanceUnder<ButtonIndicator>(targetGroup.gameObject, "UI2/HeadEvent/ButtonIndicator_" + type);

		ScreenType screenType = ScreenTypeProcedure.GetScreenType(TargetActor.ContainingLevel);
		Indicator.Initialize(TargetActor, screenType, HeadEventType.ButtonIndicator);
		CheckVisibility();
		return Indicator;
	}

	public override void Clear()
	{
		if (Indicator == null)
			return;

		Indicator.Remove();
		Indicator = null;
	}

	protected override bool CanBeShown()
	{
		return TargetActor != null && TargetActor.TavernHeadEvent.GetCurrentType() != HeadEventType.Disabled;
	}

	protected override void Show()
	{
		if (Indicator != null)
			Indicator.Show();
	}

	protected override void Hide()
	{
		if (Indicator != null)
			Indicator.Hide();
	}
}
