/*
 * Loads the hero reinforce table for lookups by grade and level, and turns a reinforce level into
 * a stat bonus ratio without touching the table.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class HeroReinforceSpecManager
{
    /// <summary>
    /// Stat bonus a reinforce level adds (10% a level)
    /// </summary>
    public const float BonusIncrementRatioPerLevel = 0.1f;

    private SpecLoader<HeroReinforceSpec> specManager;
    /// <summary>
    /// GetSpec searches this list row by row and returns null when nothing matches.
    /// </summary>
    private List<HeroReinforceSpec> specList;

    public HeroReinforceSpecManager()
    {
        specManager = new SpecLoader<HeroReinforceSpec>(SharedConstants.SpecName_HeroReinforceSpec);
        specList = specManager.GetAllSpecList();
    }

    public HeroReinforceSpec GetSpec(HeroGrade grade, int reinforceLevel)
    {
        return specList.Find(x => x.HeroGrade == grade && x.ReinforceLv == reinforceLevel);
    }

    public static float GetBonusIncrementRatioByReinforceLevel(int reinforceLevel)
    {
        // Levels of 0 or below give no bonus.
        if (reinforceLevel <= 0)
        {
            return 0f;
        }

        // Levels above MaxHeroReinforceLevel are clamped to it; e.g. level 3 gives 3 × 0.1 = 0.3,
        // and any level past the maximum gives the maximum's ratio.
        if (reinforceLevel > SharedConstants.MaxHeroReinforceLevel)
        {
            reinforceLevel = SharedConstants.MaxHeroReinforceLevel;
        }

        return reinforceLevel * BonusIncrementRatioPerLevel;
    }
}
