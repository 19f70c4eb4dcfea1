public class ActiveSkillController
{
	public ActiveSkillController(HeroData h) { }
}
