/*
 * Knocks a hero down through three clips: start, loop and end. Entry plays the start clip,
 * disables active skills, suspends tactics and may add a down effect. When the start clip stops,
 * UpdateState crossfades into the loop, where OnDownLoop runs a short timer and then either sends
 * a no-longer-alive hero to Die and kills it, or crossfades into the get-up clip. When the get-up
 * clip finishes, movement stops and tactics resume. The query overrides read the phase from the
 * current clip index.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class HeroActorStateDown : HeroActorState
{
	/// <summary>
	/// Set from the constructor parameter; picks the real-time crossfade for the loop and get-up
	/// clips.
	/// </summary>
	private bool byActiveSkill;
	/// <summary>
	/// -1 means the loop timer is not armed; OnDownLoop sets it to 0.1 on the first loop frame and
	/// back to -1 before leaving the loop.
	/// </summary>
	private float downLoopLength = -1f;
	private float downLoopTime;

	public HeroActorStateDown(HeroActorStateType type, HeroActor actor, object param)
		: base(type, actor)
	{
		animations.Add(HeroAnimationType.DOWNSTART_01);
		animations.Add(HeroAnimationType.DOWNLOOP_01);
		animations.Add(HeroAnimationType.DOWNEND_01);

		byActiveSkill = false;
		if (param != null)
		{
			// A non-null param must be a boxed bool, or the cast throws.
			byActiveSkill = (bool)param;
		}
		return;
	}

	public override void UpdateState()
	{
		var path = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];
		if (!actor.actionControl.IsPlaying(path))
		{
			switch (animations[curAnimationIndex])
			{
				case HeroAnimationType.DOWNSTART_01:
					StayDown();
					break;
				case HeroAnimationType.DOWNEND_01:
					actor.moveControl.Stop();
					actor.Tactics.ResumeTactics();
					break;
			}
		}

		if (animations[curAnimationIndex] == HeroAnimationType.DOWNLOOP_01)
			OnDownLoop();
	}

	public override void StartState()
	{
		PlayAnimation(curAnimationIndex);
		actor.Status.SetIsActiveSkillUsable(false);
		actor.Tactics.SuspendTactics();

		if (actor.HeroActorSpec.DownStartEffect != "None")
			EffectProcedure.CreateDownEffect(actor);
	}

	public override void FinalizeState()
	{
		// Reaching the get-up clip means GetUp has already re-enabled active skills.
		if (animations[curAnimationIndex] != HeroAnimationType.DOWNEND_01)
			actor.Status.SetIsActiveSkillUsable(true);

		// isKilled stops a second Kill when OnDownLoop has already handled this death.
		if (!actor.AmIAlive && !actor.isKilled)
		{
			actor.isKilled = true;

			actor.ChangeState(HeroActorStateType.Die);
			HeroProcedure.Kill(actor.HeroData);
		}
	}

	private void OnDownLoop()
	{
		if (downLoopLength == -1f)
		{
			downLoopLength = 0.1f;
			downLoopTime = 0f;

			if (!actor.AmIAlive)
				EffectProcedure.CreateDyingEffect(actor);

			return;
		}

		// Example: with a 0.1 length at 60 fps, about six frames pass before the checks below run.
		downLoopTime += Time.deltaTime;
		if (downLoopTime < downLoopLength)
			return;

		// An invincible living hero stays in the loop and, since the timer is not reset, is
		// checked again on every later frame.
		if (actor.Is(UnusualCondition.Invincibility) && actor.AmIAlive)
			return;

		downLoopLength = -1f;
		if (!actor.AmIAlive && !actor.isKilled)
		{
			actor.isKilled = true;

			actor.ChangeState(HeroActorStateType.Die);
			HeroProcedure.Kill(actor.HeroData);
		}

		else
			GetUp();
	}

	private void StayDown()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.DOWNLOOP_01);

		if (byActiveSkill)
			CrossFadeAnimationByRealTime(curAnimationIndex);

		else
			CrossFadeAnimation(curAnimationIndex);
	}

	private void GetUp()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.DOWNEND_01);

		if (byActiveSkill)
			CrossFadeAnimationByRealTime(curAnimationIndex);

		else
			CrossFadeAnimation(curAnimationIndex);

		actor.Status.SetIsActiveSkillUsable(true);
	}

	public override bool IsKnockbackable()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.DOWNEND_01)
			return true;

		if (animations[curAnimationIndex] == HeroAnimationType.DOWNLOOP_01 && actor.Is(UnusualCondition.Invincibility))
			return true;

		return false;
	}

	public override bool IsFlyingBack()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.DOWNSTART_01)
			return true;

		return false;
	}

	public override bool IsStayingDown()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.DOWNLOOP_01)
			return true;

		return false;
	}
}
