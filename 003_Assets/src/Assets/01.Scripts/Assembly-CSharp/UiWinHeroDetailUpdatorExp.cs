/*
 * Fills a hero's level as current over maximum, and its experience gauge and value toward the next
 * level.
 */
using UnityEngine;

// The level part of a hero's detail: level and the experience towards the next one.
public class UiWinHeroDetailUpdatorExp : MonoBehaviour
{
    public UILabel LevelLabel;
    public UIProgressBar ExpGauge;
    public UILabel ExpValueLabel;

    public void UpdateFrom(HeroData hero)
    {
        int maxLevel = hero.HeroSpec.MaxLevel;
        LevelLabel.text = string.Format("Lv.{0}/{1}", hero.CurrentLevel, maxLevel);

        long neededExp = HeroProcedure.BaseExpNeededToLevelUp(hero);
        // A full gauge with MAX also avoids dividing by a needed amount of zero.
        if (hero.CurrentLevel >= maxLevel || neededExp <= 0)
        {
            ExpGauge.value = 1f;
            ExpValueLabel.text = "MAX";
            return;
        }

        // The float cast keeps the fraction: 30 of 120 gives 0.25 and the label 30/120.
        ExpGauge.value = (float)hero.CurrentExp / neededExp;
        ExpValueLabel.text = string.Format("{0}/{1}", hero.CurrentExp, neededExp);
    }
}
