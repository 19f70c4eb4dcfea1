/// <summary>
/// Teleport state with one clip; movement stops when the clip stops, and the state reports
/// teleporting.
/// </summary>
public class HeroActorStateTeleport : HeroActorState
{
	public HeroActorStateTeleport(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.TELEPORT_01); }

	protected override void OnAnimationStop()
	{
		actor.moveControl.Stop();
	}

	public override bool IsTeleporting()
	{
		return true;
	}
}
