/// <summary>
/// Hero drinking state with one clip: it opens a Drinking speech event on entry and closes it on
/// exit. When the clip stops, it switches to sitting, starting straight at the sit loop, then drops
/// the drink prop.
/// </summary>
public class HeroActorStateDrinking : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateDrinking(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.DRINKING_01); }

	public override void StartState()
	{
		base.StartState();

		speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Drinking);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Drinking, speechEventIndex);
	}

	protected override void OnAnimationStop()
	{
		actor.ChangeState(HeroActorStateType.Sit, HeroActorSitStartType.Loop);
		actor.DumpDrinkProp();
	}

	public override bool IsDrinking()
	{
		return true;
	}
}
