public class SkillProjectile
{
}
