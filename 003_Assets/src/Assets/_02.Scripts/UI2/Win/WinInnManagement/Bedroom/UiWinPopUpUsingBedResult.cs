/*
 * Popup shown with a BedroomBuffInfo after a hero gains a bedroom buff. Init finds the hero by id
 * and fills name, level, reinforcement, class icon, grade stars and evolution level. It also
 * renders the hero into the hero detail camera's texture and describes the buff from the spec of
 * the bed's level. The camera texture is created in Init and released in OnClosedEvent, so the two
 * stay paired for each open popup.
 */
using System;
using System.Collections;
using Assets._02.Scripts.Util;
using Inn.Network.API.Definitions.PacketInfo;
using UnityEngine;

public class UiWinPopUpUsingBedResult : UiWindow 
{
    public UILabel TitleLabel;
    public UILabel HeroNameLabel;
    public UISprite ClassIcon;
    public UIGradeStarDrawer GradeStar;
    public UITexture HeroDetailTexture;

    public UILabel BuffEffectDesc;
    public UILabel BuffDurationDesc;

    public UILabel ConfirmButtonText;

    public UILabel EvolutionLevelLabel;

    public static UiWinPopUpUsingBedResult Create(BedroomBuffInfo resultInfo)
    {
        var ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Bedroom/WinPopUpUsingBedResult") as UiWinPopUpUsingBedResult;
        ui.Init(resultInfo);
        ui.Show();

        return ui;
    }

    private void Init(BedroomBuffInfo resultInfo)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        // The hero found here is used without a null check, so the id in the result must belong to
        // an owned hero.
        var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(resultInfo.UsingHeroId);
        var reinforcementLevel = (int) hero.ReinforceLevel.Level;
        // The "+N" suffix appears only for reinforced heroes: level 30 at reinforcement 2 reads
        // "Lv.30 Name +2".
        if (reinforcementLevel > 0)
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1} +{2}",hero.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(hero.HeroSpec.UiNameId), reinforcementLevel.ToString());
        }
        else
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1}", hero.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(hero.HeroSpec.UiNameId));
        }
        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(hero.HeroSpec.HeroClassType);
        // Grade is zero-based, so grade 2 draws 3 stars.
        GradeStar.UpdateFrom((int)hero.HeroSpec.Grade + 1);

        // The texture is created first because the next line takes the camera's targetTexture.
        ResolutionSetting.CreateHeroDetailCameraTexture();
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);
        StartCoroutine(LoadHeroTextureCoroutine(hero));

        // The bed level stored in the result decides the buff text, not the current bedroom level.
        var bedroomSpec = GameInstance.Instance.BedroomSpecManager.GetSpec(resultInfo.BedLevel);
        
        var passiveId = bedroomSpec.PassiveID;
        var skillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveId, 0);

        BuffEffectDesc.text = GameInstance.Instance.SkillDescLangSpec.FindByName(skillSpec.UiDescriptionId);
        BuffDurationDesc.text = string.Format(ConstString.UI_Bedroom_EffectDuration
                    , (int)TimeSpan.FromSeconds(bedroomSpec.MaintainTimeSec).TotalMinutes);

        // The evolution level is shown one-based.
        EvolutionLevelLabel.text = (hero.HeroSpec.EvolutionLevel + 1).ToString();

        ConfirmButtonText.text = ConstString.Confirm;
    }

    private IEnumerator LoadHeroTextureCoroutine(HeroData heroData)
    {
        // The previous actor is popped so the hero pushed next is the top of the stack.
        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();
        // Waiting for the push to finish lets GetActorOfTopActorStack return this hero's actor
        // instead of an older one.
        yield return StartCoroutine(MainUiConnector.Instance.HeroDetailCameraController.PushHeroRequest(heroData.HeroSpec, Color.clear, EffectProcedure.CreateHeroDetailShineEffect()));
        var actor = MainUiConnector.Instance.HeroDetailCameraController.GetActorOfTopActorStack();
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();
        // Releases the texture created in Init.
        ResolutionSetting.ReleaseHeroDetailCameraTexture();
    }
}
