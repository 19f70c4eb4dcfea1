/*
 * Shows the outcome of a skill enhance for one hero: name, class, grade, evolution level, old and
 * new skill levels, skill icons, and a 3D model rendered to a texture. Init reads the hero after
 * the new skill info has been applied, so the old level is worked out as the current level minus
 * one. The hero detail camera texture is created in Init and released in OnClosedEvent.
 */
using UnityEngine;

public class WinPopUpHeroSkillEnhanceResult : UiWindow
{
    public UILabel TitleLabel;

    public UILabel HeroNameLabel;
    public UISprite ClassIcon;    
    public Assets._02.Scripts.Util.UIGradeStarDrawer GradeStar;

    public UITexture HeroDetailTexture;

    public UILabel EvolutionLevelLabel;

    public UILabel ConfirmButtonText;
    
    public UILabel[] OldLevelLabels;
    public UILabel[] NewLevelLabels;

    public UiWinHeroDetailUpdatorSkills Skills;

    public static WinPopUpHeroSkillEnhanceResult Create(HeroData target)
    {
        WinPopUpHeroSkillEnhanceResult window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/SkillEnhance/WinPopUpSkillEnhanceResult") as WinPopUpHeroSkillEnhanceResult;
        window.Init(target);
        window.Show();
        return window;
    }

    private void Init(HeroData targetHeroData)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;

        int reinforceLevel = targetHeroData.ReinforceLevel.Level;
        // A positive reinforce level adds a plus suffix to the name, so a level 12 hero with
        // reinforce level 2 reads "Lv.12 <name> +2". A reinforce level of zero shows no suffix.
        if (reinforceLevel > 0)
        {
            HeroNameLabel.text = $"Lv.{targetHeroData.CurrentLevel} {GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId)} +{reinforceLevel.ToString()}";
        }
        else
        {
            HeroNameLabel.text = $"Lv.{targetHeroData.CurrentLevel} {GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId)}";
        }

        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(targetHeroData.HeroSpec.HeroClassType);
        // Grade and EvolutionLevel are shown plus one; a grade value of 2 draws three stars.
        GradeStar.UpdateFrom((int)targetHeroData.HeroSpec.Grade + 1);

        ResolutionSetting.CreateHeroDetailCameraTexture();
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);
        StartCoroutine(LoadHeroTextureCoroutine(targetHeroData));

        EvolutionLevelLabel.text = (targetHeroData.HeroSpec.EvolutionLevel + 1).ToString();

        ConfirmButtonText.text = ConstString.Confirm;

        for (int i = 0; i < OldLevelLabels.Length; i++)
        {
            // The skill has already been raised, so a new skill level of 4 shows "Lv.3" in every
            // old label and "4" in every new label.
            OldLevelLabels[i].text = $"Lv.{targetHeroData.HeroSkill.SkillLevel - 1}";
        }
        for (int i = 0; i < NewLevelLabels.Length; i++)
        {
            NewLevelLabels[i].text = $"{targetHeroData.HeroSkill.SkillLevel}";
        }
        
        Skills.UpdateFrom(targetHeroData);
    }

    /// <summary>
    /// Pops the current actor off the detail camera, waits until the new hero's actor is pushed
    /// with the shine effect, and then switches the top actor to the BattleCry state.
    /// </summary>
    private System.Collections.IEnumerator LoadHeroTextureCoroutine(HeroData heroData)
    {
        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();

        yield return StartCoroutine(MainUiConnector.Instance.HeroDetailCameraController.PushHeroRequest(heroData.HeroSpec, Color.clear, EffectProcedure.CreateHeroDetailShineEffect()));
        var actor = MainUiConnector.Instance.HeroDetailCameraController.GetActorOfTopActorStack();
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();
        ResolutionSetting.ReleaseHeroDetailCameraTexture();
    }
}
