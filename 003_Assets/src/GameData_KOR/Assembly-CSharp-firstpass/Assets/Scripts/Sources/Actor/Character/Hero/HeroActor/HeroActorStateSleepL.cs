/// <summary>
/// Left-side sleep state over start, loop and end clips. Entry calls the base StartState and opens
/// a SleepLoop speech event. When the start clip stops, UpdateState moves to the loop, creates the
/// sleep effect and sets the sleeping flag; when the end clip stops, it stops movement and clears
/// the flag. ExitState jumps to the end clip and removes the sleep effect, and FinalizeState
/// removes it again if present and closes the speech event as SleepEnd.
/// </summary>
public class HeroActorStateSleepL : HeroActorState
{
	private int speechEventIndex;

	public HeroActorStateSleepL(HeroActorStateType type, HeroActor actor) : base(type, actor)
	{
		animations.Add(HeroAnimationType.SLEEPLSTART_01);
		animations.Add(HeroAnimationType.SLEEPLLOOP_01);
		animations.Add(HeroAnimationType.SLEEPLEND_01);
	}

	public override void UpdateState()
	{
		var path = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];
		if (!actor.actionControl.IsPlaying(path))
		{
			switch (animations[curAnimationIndex])
			{
				case HeroAnimationType.SLEEPLSTART_01:
					SleepLoopBegin();
					actor.Status.SetIsSleeping(true);
					break;

				case HeroAnimationType.SLEEPLEND_01:
					actor.moveControl.Stop();
					actor.Status.SetIsSleeping(false);
					break;
			}
		}
	}

	public override void StartState()
	{
		base.StartState();

		speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.SleepLoop);
	}

	public void SleepLoopBegin()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.SLEEPLLOOP_01);
		PlayAnimation(curAnimationIndex);

		EffectProcedure.CreateSleepEffect(actor, actor.HeroActorSpec.SleepBaseEffect);
	}

	public override void ExitState()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.SLEEPLEND_01);
		PlayAnimation(curAnimationIndex);

		if (actor.SleepEffect != null)
		{
			UnityEngine.Object.DestroyImmediate(actor.SleepEffect);
		}
	}

	public override void FinalizeState()
	{
		if (actor.SleepEffect != null)
		{
			UnityEngine.Object.DestroyImmediate(actor.SleepEffect);
		}

		GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.SleepEnd, speechEventIndex);
	}

	public override bool IsSleeping()
	{
		return true;
	}
}
