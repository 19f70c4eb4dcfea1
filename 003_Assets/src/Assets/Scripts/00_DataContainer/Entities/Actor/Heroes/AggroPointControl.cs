public class AggroPointControl
{
	public AggroPointControl(HeroActor a) { }
}
