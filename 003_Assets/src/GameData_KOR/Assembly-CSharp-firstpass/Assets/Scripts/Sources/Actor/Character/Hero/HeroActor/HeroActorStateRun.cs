/*
 * Running state: it opens a Run speech event on entry and plays the run clip named by the hero's
 * spec, the inn variant inside an inn level and the dungeon variant elsewhere. It closes the
 * speech event on exit, does nothing per frame and always reports running.
 */
using UnityEngine;

public class HeroActorStateRun : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateRun(HeroActorStateType type, HeroActor actor) : base(type, actor) { }

	public override void StartState()
	{
		speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Run);

		string runAniName;
		if (actor.ContainingLevel.IsInnLevel)
			runAniName = ClientConstants.CharacterAnimationNames[(int)actor.HeroActorSpec.InnRunAniType];

		else
			runAniName = ClientConstants.CharacterAnimationNames[(int)actor.HeroActorSpec.DungeonRunAniType];

		PlayAnimation(runAniName);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Run, speechEventIndex);
	}

	public override void UpdateState()
	{

	}

	public override bool IsRunning()
	{
		return true;
	}
}
