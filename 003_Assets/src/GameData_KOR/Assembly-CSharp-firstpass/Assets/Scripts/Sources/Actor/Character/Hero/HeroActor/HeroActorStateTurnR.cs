/// <summary>
/// Right turn state with one clip that reports itself as turning.
/// </summary>
public class HeroActorStateTurnR : HeroActorState
{
	public HeroActorStateTurnR(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.TURNR_01); }

	public override bool IsTurnning()
	{
		return true;
	}
}
