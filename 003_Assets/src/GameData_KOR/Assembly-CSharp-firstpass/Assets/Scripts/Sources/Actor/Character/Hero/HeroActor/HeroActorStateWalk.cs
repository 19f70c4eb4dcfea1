/*
 * Walking state whose speech type depends on context. A hero working in a dungeon party gets
 * WorkFast above speed 1 or Work otherwise, and any other hero gets Walk. The walk clip comes from
 * the hero's spec, using the inn or dungeon variant by the containing level. On exit the same
 * tests run again to pick the type that closes the speech event.
 */
using UnityEngine;

public class HeroActorStateWalk : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateWalk(HeroActorStateType type, HeroActor actor) : base(type, actor) { }

	public override void StartState()
	{
		if (actor.HeroData.WorkingDungeonPartyInfo.IsWorking)
		{
			if (actor.CurrentActorSpeed > 1f)
				speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.WorkFast);

			else
				speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Work);
		}

		else
		{
			speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Walk);
		}

		string walkAniName;
		if (actor.ContainingLevel.IsInnLevel)
		{
			walkAniName = ClientConstants.CharacterAnimationNames[(int)actor.HeroActorSpec.InnWalkAniType];
		}
		else
			walkAniName = ClientConstants.CharacterAnimationNames[(int)actor.HeroActorSpec.DungeonWalkAniType];

		PlayAnimation(walkAniName);
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		// Working status and speed are read anew, so the closing type matches conditions at exit,
		// not at entry.
		if (actor.HeroData.WorkingDungeonPartyInfo.IsWorking)
		{
			if (actor.CurrentActorSpeed > 1f)
				GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.WorkFast, speechEventIndex);

			else
				GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Work, speechEventIndex);
		}
		else
		{
			GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Walk, speechEventIndex);
		}
	}

	public override void UpdateState()
	{

	}

	public override bool IsWalking()
	{
		return true;
	}
}
