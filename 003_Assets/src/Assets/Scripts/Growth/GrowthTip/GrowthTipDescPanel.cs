/*
 * Fills a description label with the text for its GrowthTipType when the owner calls Init, as
 * GrowthTipControl does for each panel; nothing here sets the text on its own.
 */
using UnityEngine;

public class GrowthTipDescPanel : MonoBehaviour {
    public GrowthTipType TipType;

    public UILabel DescLabel;

    public void Init() {
        SetDescLabel();
    }

    void SetDescLabel() {
        // Each of the six listed tip types maps to one description string; any other value leaves
        // DescLabel's text as it was.
        switch (TipType) {
            case GrowthTipType.EnhanceEquip:
                DescLabel.text = ConstString.UI_GrowthTipDesc_EquipEnhance;
                break;
            case GrowthTipType.EnhanceHero:
                DescLabel.text = ConstString.UI_GrowthTipDesc_HeroEnhance;
                break;
            case GrowthTipType.TranscendHero:
                DescLabel.text = ConstString.UI_GrowthTipDesc_HeroTranscend;
                break;
            case GrowthTipType.EvolveEquip:
                DescLabel.text = ConstString.UI_GrowthTipDesc_EquipEvoloution;
                break;
            case GrowthTipType.SkillUpHero:
                DescLabel.text = ConstString.UI_GrowthTipDesc_HeroSkillUp;
                break;
            case GrowthTipType.ModifyEquip:
                DescLabel.text = ConstString.UI_GrowthTipDesc_EquipModification;
                break;
        }
    }
}
