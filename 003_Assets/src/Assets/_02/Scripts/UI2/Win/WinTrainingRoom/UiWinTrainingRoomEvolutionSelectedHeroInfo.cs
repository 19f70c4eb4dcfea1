/*
 * Shows the hero chosen in the evolution tab, or an empty slot. Init sets the materials title and
 * starts empty. SetHero fills the icon, the two evolution levels and the materials from the given
 * spec, and Clear restores the empty state.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

// The hero picked in the evolution tab: its icon, its evolution level now and after, and the materials it takes.
public class UiWinTrainingRoomEvolutionSelectedHeroInfo : MonoBehaviour
{
    public UILabel EmptyLabel;
    public StandardIconDefaultHolder HeroControl;

    public GameObject EvolutionLevelGroup;
    public UILabel EvolutionLevelLabel;
    public UILabel NextEvolutionLevelLabel;

    public UILabel RequiredMaterialsTitleLabel;
    public UiRequiredMaterialsHolder RequiredMaterials;

    public void Init()
    {
        RequiredMaterialsTitleLabel.text = ConstString.UI_TrainingRoom_EvolutionRequiredMaterials;
        Clear();
    }

    public void SetHero(HeroData hero, HeroEvolutionSpec evolutionSpec)
    {
        EmptyLabel.gameObject.SetActive(false);
        HeroControl.Icon.UpdateFrom(hero);

        EvolutionLevelGroup.SetActive(true);
        // The current level comes from the hero's spec and the next one from the evolution spec.
        // For example, a hero at 2 with a spec of 3 shows "+2" and "+3".
        EvolutionLevelLabel.text = string.Format("+{0}", hero.HeroSpec.EvolutionLevel);
        NextEvolutionLevelLabel.text = string.Format("+{0}", evolutionSpec.EvolutionLevel);

        // The holder is emptied before being filled from the new spec.
        RequiredMaterials.Clear();
        RequiredMaterials.UpdateFrom(evolutionSpec);
    }

    public void Clear()
    {
        EmptyLabel.gameObject.SetActive(true);
        EmptyLabel.text = ConstString.UI_TrainingRoom_NoHeroSelected_Modified;
        HeroControl.Icon.ClearAndShowBaseBackgroundImage(HandlerType.Hero);
        EvolutionLevelGroup.SetActive(false);
        RequiredMaterials.Clear();
    }
}
