public class HeroActorEffectManager
{
	public HeroActorEffectManager(HeroActor a) { }
}
