/// <summary>
/// Left turn state with one clip that reports itself as turning.
/// </summary>
public class HeroActorStateTurnL : HeroActorState
{
	public HeroActorStateTurnL(HeroActorStateType type, HeroActor actor) : base(type, actor) { animations.Add(HeroAnimationType.TURNL_01); }

	public override bool IsTurnning()
	{
		return true;
	}
}
