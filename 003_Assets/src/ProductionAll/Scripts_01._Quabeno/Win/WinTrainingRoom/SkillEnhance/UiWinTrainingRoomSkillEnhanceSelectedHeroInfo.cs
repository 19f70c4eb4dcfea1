/*
 * The info panel for the hero selected in the skill-enhance tab. It shows the hero's icon, current
 * and next skill levels and skill icons, or an empty message when nothing is selected. SetHero
 * shows the three level groups and hides the empty label, and Clear does the reverse.
 */
using Inn.Network.API.Definitions.Spec;
using System.Linq;
using System;
using UnityEngine;

public class UiWinTrainingRoomSkillEnhanceSelectedHeroInfo : MonoBehaviour
{
    public UILabel EmptyLabel;
    public StandardIconDefaultHolder HeroControl;
    public GameObject ActiveSkillLevelGroup;
    public UILabel ActiveSkillLevelLabel;
    public UILabel NextActiveSkillLevelLabel;
    public GameObject Passive1SkillLevelGroup;
    public UILabel Passive1SkillLevelLabel;
    public UILabel NextPassive1SkillLevelLabel;
    public GameObject Passive2SkillLevelGroup;
    public UILabel Passive2SkillLevelLabel;
    public UILabel NextPassive2SkillLevelLabel;
    public UiWinHeroDetailUpdatorSkills SkillIconControl;

    public void Init()
    {
        HeroControl.Icon.ClearAndShowBaseBackgroundImage();
    }

    public void SetHero(HeroData hero)
    {
        EmptyLabel.gameObject.SetActive(false);

        HeroControl.Icon.UpdateFrom(hero);

        ActiveSkillLevelGroup.SetActive(true);
        Passive1SkillLevelGroup.SetActive(true);
        Passive2SkillLevelGroup.SetActive(true);

        // All three current-level labels show the level of the first Active-type skill, and all
        // three next-level labels show that level plus one; a level of 2 shows "Lv.2" and "3".
        SkillSpec spec = hero.HeroSkill.ActiveSkills.FirstOrDefault(x => x.Type == SkillType.Active);

        string levelLabelText = $"Lv.{spec.Level}";
        ActiveSkillLevelLabel.text = levelLabelText;
        Passive1SkillLevelLabel.text = levelLabelText;
        Passive2SkillLevelLabel.text = levelLabelText;

        levelLabelText = (spec.Level + 1).ToString();
        NextActiveSkillLevelLabel.text = levelLabelText;
        NextPassive1SkillLevelLabel.text = levelLabelText;
        NextPassive2SkillLevelLabel.text = levelLabelText;

        SkillIconControl.UpdateFrom(hero);
    }

    public void Clear()
    {
        EmptyLabel.gameObject.SetActive(true);
        EmptyLabel.text = ConstString.UI_TrainingRoom_NoHeroSelected_Modified;
        HeroControl.Icon.ClearAndShowBaseBackgroundImage();
        ActiveSkillLevelGroup.SetActive(false);
        Passive1SkillLevelGroup.SetActive(false);
        Passive2SkillLevelGroup.SetActive(false);

        SkillIconControl.Clear();
    }
}
