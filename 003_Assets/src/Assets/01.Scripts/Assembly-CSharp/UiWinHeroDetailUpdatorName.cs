/*
 * Fills a hero's name from the language table, its reinforce level, its class sprite and its grade
 * stars.
 */
using Assets._02.Scripts.Util;
using UnityEngine;

// The name part of a hero's detail: name, reinforce level, class and grade.
public class UiWinHeroDetailUpdatorName : MonoBehaviour
{
    public UILabel HeroNameLabel;
    public UILabel ReinforceLevelLabel;
    public UISprite ClassIcon;
    public UIGradeStarDrawer GradeStar;

    public void UpdateFrom(HeroData hero)
    {
        HeroNameLabel.text = GameInstance.Instance.HeroNameLangSpec.FindByName(hero.HeroSpec.UiNameId);

        var reinforceLevel = hero.ReinforceLevel.Level;
        // Reinforce level 0 leaves the label empty; level 3 shows +3.
        ReinforceLevelLabel.text = reinforceLevel > 0 ? string.Format("+{0}", reinforceLevel) : string.Empty;

        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(hero.HeroSpec);
        // Grade values start at 0 and stars at 1, so grade 0 draws one star.
        GradeStar.UpdateFrom((int)hero.HeroSpec.Grade + 1);
    }
}
