/*
 * Builds a gold-cost table from every loaded spec row, keyed by hero grade and skill level, and
 * answers cost lookups from it.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

public class SkillLevelUpSpecManager
{
    private List<SkillLevelUpSpec> specList = new List<SkillLevelUpSpec>();
    private Dictionary<KeyValuePair<HeroGrade, int>, int> costMap = new Dictionary<KeyValuePair<HeroGrade, int>, int>();

    public SkillLevelUpSpecManager(Inn.Base.Common.Spec.ISpecLoader<SkillLevelUpSpec> specLoader)
    {
        foreach (var spec in specLoader.GetAllSpecList())
        {
            var key = new KeyValuePair<HeroGrade, int>(spec.HeroGrade, spec.SkillLevel);
            // Add throws if a second row has the same grade and level pair, so each pair must
            // appear once.
            this.costMap.Add(key, spec.GoldCost);
        }
    }

    public int GetSkillLevelUpCost(HeroGrade grade, int skillLevel)
    {
        int cost;
        var key = new KeyValuePair<HeroGrade, int>(grade, skillLevel);
        if (this.costMap.TryGetValue(key, out cost))
        {
            return cost;
        }
        // A missing grade and level pair yields -1 rather than an exception.
        return -1;
    }
}
