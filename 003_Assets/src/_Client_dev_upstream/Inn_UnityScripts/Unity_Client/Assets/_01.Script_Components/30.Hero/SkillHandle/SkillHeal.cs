public class SkillHeal
{
}
