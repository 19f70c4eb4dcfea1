/*
 * A growth tip button that labels itself from its GrowthTipType, raises OnItemClicked with that
 * type when clicked, and shows or hides a focus image on request. Init sets the name and clears
 * the focus, so each item starts unselected.
 */
using UnityEngine;
using System;

public class GrowthTipItem : MonoBehaviour {
    public UILabel ItemNameLabel;
    public GameObject FocusImage;
    public GrowthTipType TipType;

    public event Action<GrowthTipType> OnItemClicked;

    public void Init() {
        SetTipItemNameLabel();
        ClearFocusImage();
    }

    void SetTipItemNameLabel() {
        // Names follow the same six tip types as the description panel; any other value keeps the
        // existing label text.
        switch (TipType) {
            case GrowthTipType.EnhanceEquip:
                ItemNameLabel.text = ConstString.UI_GrowthTip_EquipEnhance;
                break;
            case GrowthTipType.EnhanceHero:
                ItemNameLabel.text = ConstString.UI_GrowthTip_HeroEnhance;
                break;
            case GrowthTipType.TranscendHero:
                ItemNameLabel.text = ConstString.UI_GrowthTip_HeroEvolution;
                break;
            case GrowthTipType.EvolveEquip:
                ItemNameLabel.text = ConstString.UI_GrowthTip_EquipEvolution;
                break;
            case GrowthTipType.SkillUpHero:
                ItemNameLabel.text = ConstString.UI_GrowthTip_HeroSkillUp;
                break;
            case GrowthTipType.ModifyEquip:
                ItemNameLabel.text = ConstString.UI_GrowthTip_EquipModification;
                break;
        }
    }

    public void OnClickedSelf() {
        // With no subscriber, for example before GrowthTipControl.Init, a click does nothing.
        if (OnItemClicked != null) {
            OnItemClicked(TipType); 
        }
    }

    public void ShowFocusImage() {
        FocusImage.SetActive(true);
    }

    public void ClearFocusImage() {
        FocusImage.SetActive(false);
    }
}
