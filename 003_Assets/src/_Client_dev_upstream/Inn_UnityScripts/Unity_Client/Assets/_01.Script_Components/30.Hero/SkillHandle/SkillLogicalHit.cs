public class SkillLogicalHit
{
}
