public class SkillHandlerBuffControl
{
	public SkillHandlerBuffControl(HeroActor a) { }
}
