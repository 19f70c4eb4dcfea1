/*
 * Popup shown after a training completes, with the hero's name, class, grade, evolution level, the
 * experience gained and the level before and after. Init sets up a render texture for the hero
 * detail camera, and OnClosedEvent releases it again. LoadHeroTextureCoroutine replaces the
 * camera's previous actor with this hero and plays its battle cry.
 */
using System.Collections;
using Assets._02.Scripts.Util;
using UnityEngine;

public class WinPopUpHeroTrainingResult : UiWindow
{
    public UILabel TitleLabel;
    public UILabel HeroNameLabel;
    public UISprite ClassIcon;
    public UIGradeStarDrawer GradeStar;
    public UITexture HeroDetailTexture;
    public UILabel EvolutionLevelLabel;
    
    public UILabel ConfirmButtonText;
    public UILabel ExpResultDescLabel;
    public UILabel ExpResultValueLabel;
    public UILabel OldLevelLabel;
    public UILabel NewLevelLabel;

    /// <summary>
    /// The hero's level must already include the gained experience, while oldLevel is the level
    /// from before, as ProcessResult supplies them.
    /// </summary>
    public static WinPopUpHeroTrainingResult Create(HeroData target, int oldLevel, int exp)
    {
        var go = (UiWindow) MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/Training/WinPopUpTrainingResult");
        var component = go as WinPopUpHeroTrainingResult;
        component.Init(target, oldLevel, exp);
        component.Show();
        return component;
    }

    void Init(HeroData targetHeroData, int oldLevel, int exp)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;

        var reinforceLevel = targetHeroData.ReinforceLevel.Level;
        // A reinforce suffix such as +2 is added only when the reinforce level is above 0.
        if (reinforceLevel > 0)
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1} +{2}", targetHeroData.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId), reinforceLevel);
        }
        else
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1}", targetHeroData.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId));
        }

        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(targetHeroData.HeroSpec.HeroClassType);

        // The star drawer gets one more than the grade's numeric value.
        GradeStar.UpdateFrom((int)targetHeroData.HeroSpec.Grade + 1);

        // Creates the render texture before the camera's target texture is assigned to the label
        // texture; OnClosedEvent releases it again.
        ResolutionSetting.CreateHeroDetailCameraTexture();
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);

        StartCoroutine(LoadHeroTextureCoroutine(targetHeroData));

        EvolutionLevelLabel.text = string.Format("{0}", targetHeroData.HeroSpec.EvolutionLevel + 1);

        ConfirmButtonText.text = ConstString.Confirm;
        ExpResultDescLabel.text = ConstString.ExpPoint;
        ExpResultValueLabel.text = string.Format("+{0}", exp);
        OldLevelLabel.text = string.Format("Lv.{0}", oldLevel);
        // A higher current level is wrapped in an NGUI colour code; the colour is argument 1 but
        // comes first in the format, and [-] ends the colour.
        if (oldLevel < targetHeroData.CurrentLevel)
        {
            NewLevelLabel.text = string.Format("[{1}]Lv.{0}[-]", (targetHeroData.CurrentLevel), BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        }
        else
        {
            NewLevelLabel.text = string.Format("Lv.{0}", (targetHeroData.CurrentLevel));
        }
    }

    private IEnumerator LoadHeroTextureCoroutine(HeroData heroData)
    {
        // Removes the actor left on the detail camera from earlier use before this hero is pushed.
        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();

        // Waits until the hero actor is loaded, so the stack top read afterward is this hero.
        yield return StartCoroutine(
            MainUiConnector.Instance.HeroDetailCameraController.
                PushHeroRequest(heroData.HeroSpec, Color.clear, 
                EffectProcedure.CreateHeroDetailShineEffect()));

        HeroActor actor = MainUiConnector.Instance.HeroDetailCameraController.GetActorOfTopActorStack();
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();
        ResolutionSetting.ReleaseHeroDetailCameraTexture();
    }
}
