/// <summary>
/// Hit-reaction state with one clip, crossfaded in real time when the hit came from an active
/// skill; when the clip stops the actor returns to standing, and the state counts as attackable.
/// </summary>
public class HeroActorStateHit : HeroActorState
{
	private bool byActiveSkill;

	public HeroActorStateHit(HeroActorStateType type, HeroActor actor, object param)
		: base(type, actor)
	{
		animations.Add(HeroAnimationType.HIT_01);

		// param is cast straight to bool, so callers must pass a boxed bool.
		byActiveSkill = (bool)param;
	}

	public override void StartState()
	{
		if (byActiveSkill)
			CrossFadeAnimationByRealTime(curAnimationIndex);

		else
			CrossFadeAnimation(curAnimationIndex);
	}

	protected override void OnAnimationStop()
	{
		actor.moveControl.StartStand();
	}

	public override bool IsAttackable()
	{
		return true;
	}
}
