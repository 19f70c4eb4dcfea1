/*
 * Fills a hero's skill icons: the first skill of active type, and the passive skills matched to
 * icons by position, each marked enabled only once the hero's evolution level is high enough.
 */
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The skill part of a hero's detail: its active skill and its passive skills, each opened by two evolution levels.
public class UiWinHeroDetailUpdatorSkills : MonoBehaviour
{
    public StandardSkillIconDefaultHolder ActiveSkillIcon;
    public List<StandardPassiveSkillIconDefaultHolder> PassiveSkillIcons = new List<StandardPassiveSkillIconDefaultHolder>();

    public void UpdateFrom(HeroData hero)
    {
        // Hides every icon first, so a hero with fewer skills keeps none from the previous one.
        Clear();

        var skills = hero.HeroSkill;
        var activeSkill = skills.ActiveSkills.FirstOrDefault(x => x.Type == SkillType.Active);
        if (activeSkill != null)
        {
            ActiveSkillIcon.Icon.UpdateFrom(activeSkill, skills.SkillLevel);
        }

        var passiveSkills = skills.PassiveSkills;
        // Passive skills beyond the icon count are not shown.
        for (int i = 0; i < passiveSkills.Count && i < PassiveSkillIcons.Count; i++)
        {
            // Position 0 needs evolution level 2, position 1 needs level 4, and position 2 needs
            // level 6.
            bool enabled = hero.HeroSpec.EvolutionLevel >= (i + 1) * 2;
            PassiveSkillIcons[i].Icon.UpdateFrom(passiveSkills[i], skills.SkillLevel, false, enabled);
        }
    }

    public void Clear()
    {
        ActiveSkillIcon.Icon.Hide();
        foreach (var passiveSkillIcon in PassiveSkillIcons)
        {
            passiveSkillIcon.Icon.Hide();
        }
    }
}
