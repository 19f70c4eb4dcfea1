/// <summary>
/// Right-side fusion state: when the start clip stops it switches to the loop clip and marks the
/// fusion move as begun, and it reports fusioning only during the loop before the status says the
/// move is done.
/// </summary>
public class HeroActorStateFusionR : HeroActorState
{
	public HeroActorStateFusionR(HeroActorStateType type, HeroActor actor) : base(type, actor)
	{
		animations.Add(HeroAnimationType.FUSIONSTART_01);
		animations.Add(HeroAnimationType.FUSIONLOOP_01);
	}

	protected override void OnAnimationStop()
	{
		FusionLoopBegin();

		actor.Status.SetIsFusionMoveBegun(true);
	}

	private void FusionLoopBegin()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.FUSIONLOOP_01);
		PlayAnimation(curAnimationIndex);
	}

	public override bool IsFusioning()
	{
		return IsFusioningR();
	}

	public override bool IsFusioningR()
	{
		if (animations[curAnimationIndex] == HeroAnimationType.FUSIONLOOP_01 && !actor.Status.IsFusionMoveDone)
			return true;

		return false;
	}
}
