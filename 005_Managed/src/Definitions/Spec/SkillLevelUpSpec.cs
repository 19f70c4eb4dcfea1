/*
 * Gold cost for a skill level, per hero grade.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class SkillLevelUpSpec
    {
        public HeroGrade HeroGrade;
        public int SkillLevel;
        public int GoldCost;
    }
}
