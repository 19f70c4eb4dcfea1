/// <summary>
/// Sitting state over start, loop and end clips, where the constructor parameter picks the entry
/// point. Loop crossfades straight into the loop, End plays the stand-up clip at once, and anything
/// else plays the sit-down clip with a SitLoop speech event. UpdateState moves from start to loop
/// when the start clip stops, and stops movement once the stand-up clip has finished. ExitState
/// leaves the state by switching to the end clip, and the query methods read the phase from the
/// current clip.
/// </summary>
public class HeroActorStateSit : HeroActorState
{
	private int speechEventIndex;
	private HeroActorSitStartType startType;

	public HeroActorStateSit(HeroActorStateType type, HeroActor actor, object param)
		: base(type, actor)
	{
		animations.Add(HeroAnimationType.SITSTART_01);
		animations.Add(HeroAnimationType.SITLOOP_01);
		animations.Add(HeroAnimationType.SITEND_01);

		// Any other param, null included, falls back to Start.
		if (param is HeroActorSitStartType)
			startType = (HeroActorSitStartType)param;

		else
			startType = HeroActorSitStartType.Start;
	}

	public override void StartState()
	{
		if (startType == HeroActorSitStartType.Loop)
			SitLoopBegin();

		else if (startType == HeroActorSitStartType.End)
			ExitState();

		else
		{
			speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.SitLoop);

			PlayAnimation(curAnimationIndex);
		}
	}

	public override void FinalizeState()
	{
		base.FinalizeState();

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.SitEnd, speechEventIndex);
	}


	public override void UpdateState()
	{
		var path = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];
		if (!actor.actionControl.IsPlaying(path))
		{
			switch (animations[curAnimationIndex])
			{
				case HeroAnimationType.SITSTART_01:
					SitLoopBegin();
					break;

				case HeroAnimationType.SITEND_01:
					actor.moveControl.Stop();
					break;
			}
		}
	}

	private void SitLoopBegin()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.SITLOOP_01);
		CrossFadeAnimation(curAnimationIndex);
	}


	public override void ExitState()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.SITEND_01);

		PlayAnimation(curAnimationIndex);
	}

	public override bool IsStartSitting()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.SITSTART_01)
			return true;

		return false;
	}

	public override bool IsSat()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.SITLOOP_01)
			return true;

		return false;
	}

	public override bool IsSitting()
	{
		// Sitting covers the sit-down and seated phases but not standing up.
		if (IsStartSitting() || IsSat())
			return true;

		return false;
	}

	public override bool IsStandingUpFromChair()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.SITEND_01)
			return true;

		return false;
	}
}
