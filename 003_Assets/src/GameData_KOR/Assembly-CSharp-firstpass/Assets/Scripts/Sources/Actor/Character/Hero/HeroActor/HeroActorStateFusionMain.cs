/*
 * Holds the main hero in a battle-cry pose built from start, loop and end clips. Whenever the
 * current clip is not playing, UpdateState plays the loop clip again, so the state stays in the
 * loop. Nothing in this class selects the end clip.
 */
using UnityEngine;

public class HeroActorStateFusionMain : HeroActorState
{
	public HeroActorStateFusionMain(HeroActorStateType type, HeroActor actor) : base(type, actor)
	{
		animations.Add(HeroAnimationType.BATTLECRYSTART_01);
		animations.Add(HeroAnimationType.BATTLECRYLOOP_01);
		animations.Add(HeroAnimationType.BATTLECRYEND_01);
	}

	public override void UpdateState()
	{
		string path = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];
		if (!actor.actionControl.IsPlaying(path))
		{
			// Both branches do the same thing: a finished start or loop clip leads back to the
			// loop.
			switch (animations[curAnimationIndex])
			{
				case HeroAnimationType.BATTLECRYSTART_01:
					{
						FusionMainMotionStay();
					}
					break;
				default:
					FusionMainMotionStay();
					break;
			}
		}
	}

	private void FusionMainMotionStay()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.BATTLECRYLOOP_01);
		PlayAnimation(curAnimationIndex);
	}

	public override bool IsFusionMain()
	{
		return true;
	}
}
