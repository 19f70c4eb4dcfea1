public class LevelActorEffectManager
{
	public LevelActorEffectManager(LevelActor a) { }
}
