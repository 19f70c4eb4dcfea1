/*
 * Runs the walk-while-working state for a hero. On entry it opens a speech event, using the fast
 * variant when the actor's current speed is above 1. It then plays the making-walk clip, or logs a
 * warning and plays the plain walk clip if the actor lacks it. On exit it closes the event with
 * the stored index, and it always counts as walking.
 */
using UnityEngine;

public class HeroActorStateWork : HeroActorState
{
	/// <summary>
	/// Index returned when the speech event opens; FinalizeState passes it back so the same event
	/// is closed.
	/// </summary>
	private int speechEventIndex;

	public HeroActorStateWork(HeroActorStateType type, HeroActor actor) : base(type, actor) { }

	public override void StartState()
	{
		if (actor.CurrentActorSpeed > 1f)
			speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.MakingWorkFast);

		else
			speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.MakingWork);

		string possibleMakingWalkAniName = ClientConstants.CharacterAnimationNames[(int)HeroAnimationType.MAKINGWALK_01];
		// The fallback keeps a model that has no making-walk clip playing an ordinary walk
		// instead.
		if (!actor.actionControl.IsExist(possibleMakingWalkAniName))
		{
			gartaVel.Engine.Log.LoggerLT.Warning("no MAKINGWALK_01 anim.");
			possibleMakingWalkAniName = ClientConstants.CharacterAnimationNames[(int)HeroAnimationType.WALK_01];
		}
		PlayAnimation(possibleMakingWalkAniName);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		// Speed is read again here rather than stored at entry, so the closing type follows the
		// speed at exit.
		if (actor.CurrentActorSpeed > 1f)
			GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.MakingWorkFast, speechEventIndex);

		else
			GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.MakingWork, speechEventIndex);
	}

	public override void UpdateState()
	{

	}

	public override bool IsWalking()
	{
		return true;
	}
}
