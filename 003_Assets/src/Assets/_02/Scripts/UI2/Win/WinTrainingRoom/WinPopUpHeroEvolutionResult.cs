/*
 * Shows the result of a hero evolution: name, class, grade, new evolution level, old and new max
 * level, and either a newly gained passive skill or the new skin. Create pushes the window from
 * its resource path, fills it with Init and shows it. Init creates the hero detail camera texture
 * and starts a coroutine that puts the evolved hero in front of that camera. OnClosedEvent
 * releases the texture again.
 */
using System.Collections;
using Assets._02.Scripts.Util;
using Frontier;
using Inn.Network.API.Definitions;
using UnityEngine;
using Object = UnityEngine.Object;

public class WinPopUpHeroEvolutionResult : UiWindow
{
    public UILabel TitleLabel;
    public UILabel HeroNameLabel;
    public UISprite ClassIcon;
    public UIGradeStarDrawer GradeStar;
    public UITexture HeroDetailTexture;
    public UILabel EvolutionLevelLabel;
    public UILabel ConfirmButtonText;

    public UILabel OldLevelLabel;
    public UILabel NewLevelLabel;
    public UILabel SkinOrSkillLabel;

    public StandardIconDefaultHolder HeroIcon;
    public StandardPassiveSkillIconDefaultHolder PassiveSkillIcon;

    public static WinPopUpHeroEvolutionResult Create(HeroData target, int oldLevel)
    {
        WinPopUpHeroEvolutionResult popUp = MainUiConnector.Instance.WindowStack.PushWindow(
            "UI2/Window/TrainingRoom/Evolution/WinPopUpEvolutionResult") as WinPopUpHeroEvolutionResult;

        popUp.Init(target, oldLevel);

        popUp.Show();

        return popUp;
    }

    /// <summary>
    /// With reinforce level 2 the name reads like "Lv.30 Name +2". At 0 the suffix is left off.
    /// </summary>
    private void Init(HeroData targetHeroData, int oldLevel)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        var reinforceLevel = targetHeroData.ReinforceLevel.Level;
        if (reinforceLevel > 0)
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1} +{2}",
                targetHeroData.CurrentLevel,
                GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId),
                reinforceLevel.ToString());
        }
        else
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1}",
                targetHeroData.CurrentLevel,
                GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId));
        }

        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(targetHeroData.HeroSpec.HeroClassType);
        // Grade and EvolutionLevel are shown plus one, so a zero-based value of 0 appears as 1.
        GradeStar.UpdateFrom((int)targetHeroData.HeroSpec.Grade + 1);

        ResolutionSetting.CreateHeroDetailCameraTexture();
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);

        StartCoroutine(LoadHeroTextureCoroutine(targetHeroData));

        EvolutionLevelLabel.text = (targetHeroData.HeroSpec.EvolutionLevel + 1).ToString();
        ConfirmButtonText.text = ConstString.Confirm;

        this.OldLevelLabel.text = string.Format("Lv.{0}", oldLevel);
        var newMaxLevel = targetHeroData.HeroSpec.MaxLevel;
        // The new max is shown in blue only when it is higher. An old max of 30 and a new max of
        // 40 give a blue "Lv.40".
        if (oldLevel < newMaxLevel)
        {
            NewLevelLabel.text = string.Format("[{1}]Lv.{0}[-]", newMaxLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        }
        else
        {
            NewLevelLabel.text = string.Format("Lv.{0}", newMaxLevel);
        }

        SetNewSkinOrSkill(targetHeroData);
    }

    /// <summary>
    /// Evolution levels 2 and 4 show a passive skill, at index level / 2 - 1: level 2 gives index 0
    /// and level 4 gives index 1. Every other level shows the hero icon as the new skin.
    /// </summary>
    void SetNewSkinOrSkill(HeroData hero)
    {
        if (hero.HeroSpec.EvolutionLevel == 2 || hero.HeroSpec.EvolutionLevel == 4)
        {
            this.SkinOrSkillLabel.text = ConstString.UI_TrainingRoom_EvolutionNewSkillGet;
            PassiveSkillIcon.gameObject.SetActive(true);
            PassiveSkillIcon.Icon.UpdateFrom(
                    hero.HeroSkill.PassiveSkills[((int)hero.HeroSpec.EvolutionLevel / 2) - 1],
                    hero.HeroSkill.SkillLevel, true);
            HeroIcon.gameObject.SetActive(false);
        }
        else
        {
            this.SkinOrSkillLabel.text = ConstString.UI_TrainingRoom_EvolutionNewSkinGet;
            PassiveSkillIcon.gameObject.SetActive(false);
            HeroIcon.Icon.UpdateFrom(hero);
            HeroIcon.gameObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// The previous actor is popped before this hero is pushed, so the camera shows only the
    /// evolved hero. BattleCry is started once the push coroutine has finished.
    /// </summary>
    IEnumerator LoadHeroTextureCoroutine(HeroData heroData)
    {
        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();

        yield return StartCoroutine(MainUiConnector.Instance.HeroDetailCameraController.PushHeroRequest(
            heroData.HeroSpec, 
            Color.clear,
            EffectProcedure.CreateHeroDetailShineEffect()));

        HeroActor actor = MainUiConnector.Instance.HeroDetailCameraController.GetActorOfTopActorStack();
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    /// <summary>
    /// Releases the camera texture created in Init.
    /// </summary>
    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();
        ResolutionSetting.ReleaseHeroDetailCameraTexture();
    }
}
