/*
 * Draws a hero on a standard icon from HeroData, or clears it, and can add experience to the shown
 * hero. UpdateFrom clears first and hides the owner's base sprite. It then sets the face,
 * background, frame, rarity, grade stars and level. Outside display mode it adds the reinforce
 * level, the state label and the sort value. ShowForMascotFlag changes which frame is used; Clear
 * doesn't reset it, so it stays set across updates.
 */
using Assets._02.Scripts.Util;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// The hero content of a standard icon: face, frame, grade, level.
public class HeroStandardIconControl : MonoBehaviour
{
    public UITexture FaceIconTexture;
    public UISprite BackgroundSprite;
    public UISprite FrameSprite;
    public UISprite RaritySprite;
    public UILabel LevelLabel;
    public UILabel ReinforceLevelLabel;
    public UIGradeStarDrawer GradeStar;
    public GameObject NewSprite;
    public GameObject LevelUpMarker;
    public HeroStateLabelControl StateLabelControl;
    public HeroSortTargetPointLabelControl SortTarget;
    public StandardIconHandler BaseIcon;

    private StandardIconFaceIconTextureControl faceIconControl;

    public HeroData TargetHeroData { get; private set; }
    public bool ShowForMascotFlag { get; private set; }

    private void Awake()
    {
        faceIconControl = new StandardIconFaceIconTextureControl(FaceIconTexture);
    }

    public void UpdateFrom(HeroData heroData, bool forDisplay, bool isButtonColorActive)
    {
        Clear();

        TargetHeroData = heroData;

        // This is hidden before the null check, so a null hero leaves neither hero parts nor the
        // base sprite.
        BaseIcon.HideBaseIcon();

        if (heroData == null)
        {
            return;
        }

        var spec = heroData.HeroSpec;

        FaceIconTexture.gameObject.SetActive(true);
        faceIconControl.Set(spec.FaceIconName);

        BackgroundSprite.gameObject.SetActive(true);
        BackgroundSprite.spriteName = HeroIconImageNameProcedure.HeroIconBGName(spec);

        FrameSprite.gameObject.SetActive(true);
        // With the mascot flag, the plain frame replaces the hero's own. ShowForMascot also fixes
        // an icon that is already drawn, so the two calls can come in either order.
        FrameSprite.spriteName = ShowForMascotFlag
            ? HeroIconImageNameProcedure.NormalHeroIconFrameName()
            : HeroIconImageNameProcedure.HeroIconFrameName(spec);

        RaritySprite.gameObject.SetActive(true);
        RaritySprite.spriteName = HeroIconImageNameProcedure.HeroRaritySpriteName(spec);

        GradeStar.UpdateFrom((int)spec.Grade + 1);

        SetHeroLevelLabel(heroData.CurrentLevel, spec.MaxLevel);

        // ReinforceLevel may be null, so it is checked before its level is read.
        if (!forDisplay && heroData.ReinforceLevel != null && heroData.ReinforceLevel.Level > 0)
        {
            ReinforceLevelLabel.gameObject.SetActive(true);
            ReinforceLevelLabel.text = string.Format("+{0}", heroData.ReinforceLevel.Level);
        }

        if (!forDisplay)
        {
            // isButtonColorActive lets the state label gray the icon out when the owner's icon is
            // not active.
            StateLabelControl.UpdateFrom(heroData, isButtonColorActive);
            SortTarget.SetHero(heroData);
        }
    }

    public void Clear()
    {
        TargetHeroData = null;

        FaceIconTexture.gameObject.SetActive(false);
        BackgroundSprite.gameObject.SetActive(false);
        FrameSprite.gameObject.SetActive(false);
        RaritySprite.gameObject.SetActive(false);
        LevelLabel.gameObject.SetActive(false);
        ReinforceLevelLabel.gameObject.SetActive(false);
        GradeStar.Clear();
        HideNewMark();
        SetLevelUpMarker(false);
        StateLabelControl.ClearStateLabel();
        SortTarget.Hide();
    }

    public void SetHeroLevelLabel(int level, int maxLevel)
    {
        LevelLabel.gameObject.SetActive(true);
        // At 50 of 50 the label shows Lv.MAX; at 12 of 50 it shows Lv12.
        LevelLabel.text = level >= maxLevel ? "Lv.MAX" : string.Format("Lv{0}", level);
    }

    // Gives the hero the experience and shows its new level.
    public void AddExp(int exp)
    {
        // Before any UpdateFrom there is no hero, and nothing is given.
        if (TargetHeroData == null)
            return;

        HeroProcedure.HandleExpGained(TargetHeroData, exp);
        SetHeroLevelLabel(TargetHeroData.CurrentLevel, TargetHeroData.HeroSpec.MaxLevel);
    }

    public void SetLevelUpMarker(bool show)
    {
        LevelUpMarker.SetActive(show);
    }

    public void SetSortType(ParamType sortType)
    {
        SortTarget.SetSortType(sortType);
    }

    // The hero is shown as a mascot candidate: the plain frame, whatever the hero.
    public void ShowForMascot()
    {
        ShowForMascotFlag = true;

        if (TargetHeroData != null)
        {
            FrameSprite.spriteName = HeroIconImageNameProcedure.NormalHeroIconFrameName();
        }
    }

    public void ShowNewMark()
    {
        NewSprite.SetActive(true);
    }

    public void HideNewMark()
    {
        NewSprite.SetActive(false);
    }
}
