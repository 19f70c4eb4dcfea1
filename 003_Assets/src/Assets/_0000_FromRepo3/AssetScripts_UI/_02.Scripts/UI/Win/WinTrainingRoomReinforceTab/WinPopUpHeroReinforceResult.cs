/*
 * Shows the outcome of a reinforce. The window is pushed with the hero, its old reinforce level
 * and a stat snapshot taken before the reinforce. `Init` fills the hero header, class icon, grade
 * stars and evolution level. It shows the old and new levels, highlighting a gain in blue, along
 * with the current stats and their deltas against the snapshot, and the progress toward the next
 * level. A camera-rendered hero portrait is created in `Init`, the hero is loaded into it by a
 * coroutine, and the texture is released when the window closes.
 */
using System.Collections;
using System.Collections.Generic;
using Assets._02.Scripts.HeroManagement;
using Assets._02.Scripts.Util;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class WinPopUpHeroReinforceResult : UiWindow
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
    public UIProgressBar ExpBar;
    public UILabel ExpLabel;
    public CurrentBaseStatUpdater CurrentStatUpdater;
    public UILabel[] DeltaLabels;

    public static WinPopUpHeroReinforceResult Create(HeroData target, int oldLevel, List<int> oldStats)
    {
        var retVal = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/Reinforce/WinPopUpReinforceResult") as WinPopUpHeroReinforceResult;
        retVal.Init(target, oldLevel, oldStats);

        retVal.Show();
        return retVal;
    }

    private void Init(HeroData targetHeroData, int oldLevel, List<int> oldStats)
    {
        TitleLabel.text = ConstString.UI_PopUp_NotificationTitle;
        
        int reinforceLevel = targetHeroData.ReinforceLevel.Level;
        // The "+N" suffix appears only when the reinforce level is above 0, the same rule as the
        // popup's title.
        if (reinforceLevel > 0)
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1} +{2}", targetHeroData.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId), reinforceLevel.ToString());
        }
        else
        {
            HeroNameLabel.text = string.Format("Lv.{0} {1}", targetHeroData.CurrentLevel, GameInstance.Instance.HeroNameLangSpec.FindByName(targetHeroData.HeroSpec.UiNameId));
        }

        ClassIcon.spriteName = HeroClassIconImageNameProcedure.GetClassSpriteName(targetHeroData.HeroSpec.HeroClassType);
        // The grade and, below, the evolution level are displayed as their stored values plus one.
        GradeStar.UpdateFrom((int)targetHeroData.HeroSpec.Grade + 1);
        // The detail camera texture is created here, shown in this window's `UITexture` and
        // registered with the camera controller. `OnClosedEvent` releases it.
        ResolutionSetting.CreateHeroDetailCameraTexture();
        HeroDetailTexture.mainTexture = GameInstance.Instance.CameraManager.HeroDetailCamera.targetTexture;
        MainUiConnector.Instance.HeroDetailCameraController.SetWinHeroDetailTexture(HeroDetailTexture);

        StartCoroutine(LoadHeroTextureCoroutine(targetHeroData));

        EvolutionLevelLabel.text = (targetHeroData.HeroSpec.EvolutionLevel + 1).ToString();
        ConfirmButtonText.text = ConstString.Confirm;

        OldLevelLabel.text = string.Format("Lv.{0}", oldLevel);
        int newLevel = targetHeroData.ReinforceLevel.Level;
        // The new level is shown in blue only when it rose above the old level.
        if(oldLevel < newLevel)
        {
            NewLevelLabel.text = string.Format("[{1}]Lv.{0}[-]", newLevel, BBCodeProcedure.GetBBCode(BBCodeType.Blue));
        }
        else
        {
            NewLevelLabel.text = string.Format("Lv.{0}", newLevel);
        }
        CurrentStatUpdater.UpdateForm(targetHeroData);
        
        SetDeltaLabels(oldStats);
        SetExpPoint(targetHeroData);
    }
    
    /// <summary>
    /// Index 0 is battle power and is skipped, so `DeltaLabels[0]` is never written. Each delta is
    /// the current label value minus the snapshot value. For example, attack going from 120 to 135
    /// shows "(+15)". Unparsable label text counts as 0.
    /// </summary>
    private void SetDeltaLabels(List<int> oldStats)
    {
        // skip battle power
        for (int i = 1; i < oldStats.Count; i++)
        {
            int newStat;
            if (int.TryParse(CurrentStatUpdater.ValueLabelList[i].text, out newStat) == false)
            {
                newStat = 0;
            }

            DeltaLabels[i].text = string.Format("(+{0})", newStat - oldStats[i]);
        }
    }

    /// <summary>
    /// Mirrors the popup's progress calculation. At level 5 the bar is full, and otherwise it shows
    /// the point as a share of the next level's requirement.
    /// </summary>
    private void SetExpPoint(HeroData targetHero)
    {
        if(targetHero.ReinforceLevel.Level == 5)
        {
            ExpLabel.text = "100%";
            ExpBar.value = 1.0f;
            return;
        }
        
        var spec = GameInstance.Instance.HeroReinforceSpec.GetSpec(targetHero.HeroSpec.Grade, targetHero.ReinforceLevel.Level + 1);
        int currentPoint = targetHero.ReinforceLevel.Point;
        int requirePoint = spec.RequireValue;

        float rate = currentPoint / (float)requirePoint;
        float ratePercentage = rate * 100.0f;

        ExpLabel.text = string.Format("{0:#0.0}%", ratePercentage);
        ExpBar.value = rate;
    }

    /// <summary>
    /// Removes the previously shown actor, then waits until the hero is pushed with a clear
    /// background and shine effect, and only then switches the new actor to the `BattleCry` state.
    /// </summary>
    IEnumerator LoadHeroTextureCoroutine(HeroData heroData)
    {
        MainUiConnector.Instance.HeroDetailCameraController.PopActorRequest();
        yield return StartCoroutine(MainUiConnector.Instance.HeroDetailCameraController.PushHeroRequest(heroData.HeroSpec, Color.clear, EffectProcedure.CreateHeroDetailShineEffect()));

        var actor = MainUiConnector.Instance.HeroDetailCameraController.GetActorOfTopActorStack();
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    /// <summary>
    /// Releases the camera texture created in `Init`.
    /// </summary>
    protected override void OnClosedEvent()
    {
        base.OnClosedEvent();
        ResolutionSetting.ReleaseHeroDetailCameraTexture();
    }
}
