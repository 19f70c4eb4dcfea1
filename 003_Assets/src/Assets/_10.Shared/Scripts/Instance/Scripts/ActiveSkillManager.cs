public class ActiveSkillManager
{
}
