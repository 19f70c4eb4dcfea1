/// <summary>
/// Standing state: it opens a Stand speech event and crossfades into the stand clip on entry,
/// closes the event on exit, and answers true to the standing, inn-standing and attackable queries.
/// </summary>
public class HeroActorStateStand : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateStand(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.STAND_01); }

	public override void StartState()
	{
		speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Stand);

		CrossFadeAnimation(curAnimationIndex);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Stand, speechEventIndex);
	}

	public override bool IsStanding()
	{
		return true;
	}

	public override bool IsInnStanding()
	{
		return true;
	}

	public override bool IsAttackable()
	{
		return true;
	}
}
