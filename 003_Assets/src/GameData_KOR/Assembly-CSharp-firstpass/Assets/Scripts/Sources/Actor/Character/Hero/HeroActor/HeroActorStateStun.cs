/// <summary>
/// Stun state that plays the stun clip, blocks active skills until exit and reports itself as
/// stunned.
/// </summary>
public class HeroActorStateStun : HeroActorState
{
	public HeroActorStateStun(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.STUN_01); }

	public override void StartState()
	{
		base.StartState();
		actor.Status.SetIsActiveSkillUsable(false);
	}

	public override void FinalizeState()
	{
		actor.Status.SetIsActiveSkillUsable(true);
	}

	public override bool IsStunned()
	{
		return true;
	}
}
