/// <summary>
/// Goes straight to its only clip, the rank-1 sit loop, by a crossfade on entry, with no start or
/// end phase.
/// </summary>
public class HeroActorStateRank1SitLoop : HeroActorState
{
	public HeroActorStateRank1SitLoop(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.RANK1SITLOOP_01); }

	public override void StartState()
	{
		SitLoopBegin();
	}

	private void SitLoopBegin()
	{
		curAnimationIndex = animations.IndexOf(HeroAnimationType.RANK1SITLOOP_01);
		CrossFadeAnimation(curAnimationIndex);
	}
}
