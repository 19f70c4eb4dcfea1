/// <summary>
/// Idle state with one clip: it opens an Idle speech event on entry, closes it on exit with the
/// stored index, and stops movement when the clip stops.
/// </summary>
public class HeroActorStateIdle : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateIdle(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.IDLE_01); }

	protected override void OnAnimationStop()
	{
		actor.moveControl.Stop();
	}

	public override bool IsIdle()
	{
		return true;
	}

	public override void StartState()
	{
		base.StartState();

		speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Idle);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Idle, speechEventIndex);
	}
}
