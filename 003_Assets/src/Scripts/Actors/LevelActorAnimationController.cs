/*
 * Defines a start/stop controller for level animations, with Start returning the controller
 * itself. The random wrapper runs a coroutine on the animation's owner that restarts the wrapped
 * animation after a random wait each time it is back in Ready, until Stop is called.
 */
using UnityEngine;
using System.Collections;

public abstract class LevelActorAnimationController
{
	public abstract LevelActorAnimationController Start();
	public abstract void Stop();
}

public class LevelActorRandomAnimationWrapper : LevelActorAnimationController
{
	public LevelActorAnimation Anim;
	private bool StopRequested;
	private float BaseElapseInS;
	private float remainInS;
	private bool IsPlaying;

	public static LevelActorRandomAnimationWrapper Create(LevelActorAnimation anim, float baseElapseInS)
	{
		return new LevelActorRandomAnimationWrapper()
		{
			Anim = anim,
			BaseElapseInS = baseElapseInS
		};
	}

	public override LevelActorAnimationController Start()
	{
		// A second Start while running returns early, so no second coroutine is started.
		if (IsPlaying) { return this; }
		IsPlaying = true;
		StopRequested = false;
		SetUpNextRemain();
		Anim.Owner.StartCoroutine(WrapperCoroutine());

		return this;
	}

	public override void Stop()
	{
		StopRequested = true;
	}

	private void SetUpNextRemain()
	{
		// The wait falls between half of and the full base time; with base 10 s it is 5 s plus 0
		// to 5 s.
		float maximumBaseElapser = BaseElapseInS * 0.5f;
		float randomElapse = (float)(GameInstance.Instance.RandomGenerator.NextDouble() * maximumBaseElapser);
		remainInS = BaseElapseInS * 0.5f + randomElapse;
	}

	IEnumerator WrapperCoroutine()
	{
		while (true)
		{
			if (StopRequested)
			{
				IsPlaying = false;
				yield break;
			}

			// The countdown advances only while the animation is Ready, so time spent playing is
			// not counted.
			if (Anim.State == LevelActorAnimation.OpenState.Ready)
			{
				remainInS -= Time.deltaTime;
				if (remainInS <= 0)
				{
					Anim.Start();
					SetUpNextRemain();
				}
			}
			yield return 0;
		}
	}
}
