/*
 * A popup in which the player picks a hero from the target's evolution line to consume, raising
 * the target's skill level by one. Init fills the labels, the gold cost and a filtered hero list,
 * and clicks keep at most one consumed hero in selectedHeroIcon. Confirming sends the request
 * through HeroSkillEnhanceServerControl, opens a wait dialog and starts hero loading. The dialog
 * moves on only once the server has answered, one second has passed and fusion loading is done.
 * The fusion effect then plays and the result window opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class WinPopUpHeroSkillEnhance : UiWindow
{
    public UILabel TitleLabel;

    public UILabel HeroListTitle;
    public UILabel SelectHeroLabel;

    public StandardIconDefaultHolder TargetHeroIconHolder;
    public StandardIconDefaultHolder ConsumedHeroIconHolder;
    public InventoryControllerHero HeroController;

    public UILabel NoCandidatesMessage;

    public CheckCost NecessaryGoldOnButton;
    public UILabel ConfirmButtonText;
    public UILabel CancelButtonText;

    private HeroData targetHero;
    private Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData> selectedHeroIcon;
    private HeroData consumedHero;
    private HeroSkillEnhanceServerControl serverControl = new HeroSkillEnhanceServerControl();
    private bool loadingUITimeExpired;
    private bool heroClickHandlerAdded;

    public static WinPopUpHeroSkillEnhance Create(HeroData targetHero)
    {
        WinPopUpHeroSkillEnhance window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/SkillEnhance/WinPopUpSkillEnhance") as WinPopUpHeroSkillEnhance;
        // targetHero must be assigned before Init, because Init reads it for the icon, cost and
        // filter.
        window.targetHero = targetHero;
        window.Init();
        window.Show();
        return window;
    }

    private void Init()
    {
        TitleLabel.text = ConstString.UI_TrainingRoom_SkillUpTitle;

        HeroListTitle.text = ConstString.UI_TrainingRoom_SkillUpSelectHeroList;
        SelectHeroLabel.text = ConstString.UI_TrainingRoom_SkillUpSelectHeroMessage;
        TargetHeroIconHolder.Icon.UpdateFrom(targetHero);
        TargetHeroIconHolder.Icon.SetClickHandler((icon, isLongPress) =>
        {
            if (icon.HeroIconControl.TargetHeroData != null)
            {
                UIWinPopUpHeroDetail.CreateWithIcons(icon.HeroIconControl.TargetHeroData, null);
            }
        });

        ConsumedHeroIconHolder.Icon.gameObject.SetActive(false);
        ConsumedHeroIconHolder.Icon.SetClickHandler((icon, isLongPress) =>
        {
            if (icon.HeroIconControl.TargetHeroData != null)
            {
                if (isLongPress)
                {
                    UIWinPopUpHeroDetail.CreateWithIcons(icon.HeroIconControl.TargetHeroData, null);
                }
                else
                {
                    RemoveConsumedHero();
                }
            }
        });

        // The cost is looked up for the level about to be reached; a skill level of 3 asks for the
        // grade's cost at level 4.
        int targetSkillLevel = targetHero.HeroSkill.SkillLevel;

        int newSkillLevel = targetSkillLevel + 1;
        int costCalculated = GameInstance.Instance.SkillLevelUpSpecManager.GetSkillLevelUpCost(targetHero.HeroSpec.Grade, newSkillLevel);
        NecessaryGoldOnButton.SetAmount(costCalculated);

        ConfirmButtonText.text = ConstString.Confirm;
        CancelButtonText.text = ConstString.Cancel;

        var consumableHeroSpecs = GetConsumableHeroSpec();
        HeroController.SetAutoBlindIcon();
        HeroController.SetAutoStatusLabel();
        // The target's own spec is in the consumable list, so the target itself is excluded by
        // reference.
        HeroController.Filter += hero => consumableHeroSpecs.Contains(hero.HeroSpec) && hero != targetHero;
        HeroController.CreateListContents();
        // The flag stops the click handler from being attached a second time when Init runs again
        // on refresh; otherwise each click would be handled twice.
        if (!heroClickHandlerAdded)
            HeroController.Clicked += (icon, isLongPress) =>
        {
            if (isLongPress)
            {
                UIWinPopUpHeroDetail.CreateWithIcons(icon.TargetData, null);
                return;
            }

            if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
                return;

            // A short press on the checked icon just clears the choice. A short press on another
            // icon clears the old choice first, so only one consumed hero is ever selected.
            if (icon.IsChecked)
            {
                RemoveConsumedHero();
            }
            else
            {
                RemoveConsumedHero();

                AddConsumedHero(icon);
            }
        };
        heroClickHandlerAdded = true;

        if (HeroController.IconDataList.Length > 0)
        {
            NoCandidatesMessage.text = string.Empty;
        }
        else
        {
            NoCandidatesMessage.text = ConstString.UI_TrainingRoom_SkillUpNoCandidates;
        }

        selectedHeroIcon = null;
    }

    /// <summary>
    /// Walks forward from the target's spec through its evolved forms, then backward from its
    /// previous form, so every stage of the line is listed and the target's own spec appears once.
    /// </summary>
    private List<HeroSpec> GetConsumableHeroSpec()
    {
        List<HeroSpec> heroSpecs = new List<HeroSpec>();

        var targetEvolutionSpec = targetHero.HeroSpec;
        while(targetEvolutionSpec != null)
        {
            heroSpecs.Add(targetEvolutionSpec);
            targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindEvolvedByName(targetEvolutionSpec);
        }

        targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindBeforeEvolution(targetHero.HeroSpec);
        while (targetEvolutionSpec != null)
        {
            heroSpecs.Add(targetEvolutionSpec);
            targetEvolutionSpec = GameInstance.Instance.HeroSpec.FindBeforeEvolution(targetEvolutionSpec);
        }

        return heroSpecs;
    }

    /// <summary>
    /// Does nothing when no hero is chosen. Otherwise it unchecks the icon and hides the
    /// consumed-hero slot.
    /// </summary>
    private void RemoveConsumedHero()
    {
        if (selectedHeroIcon != null)
        {
            selectedHeroIcon.IsChecked = false;
            selectedHeroIcon.IsButtonColorActive = true;
            selectedHeroIcon = null;

            ConsumedHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
            ConsumedHeroIconHolder.Icon.gameObject.SetActive(false);
        }
    }

    private void AddConsumedHero(Assets._02.Scripts.UI2.Win.WinIventory.InventoryIconContext<HeroData> icon)
    {
        icon.IsChecked = true;
        icon.IsButtonColorActive = false;
        selectedHeroIcon = icon;

        ConsumedHeroIconHolder.Icon.UpdateFrom(icon.TargetData);
        ConsumedHeroIconHolder.Icon.gameObject.SetActive(true);
    }

    public void ConditionCheckSuccessHandler()
    {
        if (selectedHeroIcon == null)
        {
            // 재료 용병이 없으면 알림창
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }

        // The consumed hero is stored in a field because ConsumeHero and the later fusion
        // callbacks read it. A hero that is in a party is consumed only after the player agrees in
        // the confirm dialog.
        consumedHero = selectedHeroIcon.TargetData;
        if (FormationDataManager.IsHeroInParty(consumedHero))
        {
            UiWinSimpleConfirm.CreateB1(ConstString.UI_UseHeroInPartyToSkillUp, ConsumeHero);
            return;
        }

        ConsumeHero();
    }

    private void ConsumeHero()
    {
        // The request, the wait dialog polling IsServerResponseReachedAndLoadingDone, and two
        // coroutines all start together. The coroutines run on ActorController rather than on this
        // window.
        serverControl.SendReinforceRequest(targetHero, consumedHero);
        WinPopUp2C1.CreateC1WithoutTimer(ConstString.UI_TrainingRoom_SkillEnhance_LoadingTitle,
            ConstString.UI_TrainingRoom_SkillEnhance_Wait,
            ConstString.UI_TrainingRoom_SkillEnhance_Done,
            IsServerResponseReachedAndLoadingDone,
            OnServerResponseReached, 0.5f);

        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.FusionControl.RedayHeroesForFusion(targetHero, consumedHero));
        GameInstance.Instance.ActorController.StartCoroutine(LoadingUIBaseExistTimer());
    }

    /// <summary>
    /// Sets a minimum display time for the dialog: the flag stays false for one second after
    /// ConsumeHero, even if the server answers at once.
    /// </summary>
    private System.Collections.IEnumerator LoadingUIBaseExistTimer()
    {
        loadingUITimeExpired = false;
        yield return new WaitForSeconds(1f);
        loadingUITimeExpired = true;
    }

    /// <summary>
    /// All three conditions must hold together: the server callback has run, the one-second timer
    /// has finished, and the heroes prepared for fusion have loaded.
    /// </summary>
    private bool IsServerResponseReachedAndLoadingDone()
    {
        return serverControl.IsServerResponsReached && loadingUITimeExpired && GameInstance.Instance.FusionControl.HeroLoadingDone;
    }

    /// <summary>
    /// The wait dialog calls this once the condition above holds. The fusion coroutine then calls
    /// OnFusionEventDone, which opens the result window.
    /// </summary>
    private void OnServerResponseReached()
    {
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.FusionControl.GenuineFusion(targetHero, consumedHero, OnFusionEventDone));
    }

    private void OnFusionEventDone()
    {
        WinPopUpHeroSkillEnhanceResult.Create(targetHero);
    }

    protected override void OnOpenEvent(bool isByRefresh)
    {
        base.OnOpenEvent(isByRefresh);

        // On refresh, a hero that has reached max skill level closes the popup, since there is no
        // next level to buy. Otherwise Init rebuilds the labels, cost and list for the new level.
        if (isByRefresh)
        {
            if (targetHero.HeroSkill.IsMaxLevel)
            {
                OnButtonClicked_Base_Close();
            }
            else
            {
                Init();
            }
        }
    }
}
