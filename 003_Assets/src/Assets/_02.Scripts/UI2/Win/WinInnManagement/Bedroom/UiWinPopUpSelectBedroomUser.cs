/*
 * Popup for choosing which hero sleeps in a given bed. Init fills the duration, buff text and gold
 * cost from the current bedroom level, filters the hero inventory down to candidates, and wires
 * the clicks. Those clicks keep at most one hero selected, shown again in the large icon.
 * selectedHeroIcon holds the selection for the whole window, and OnConfirmButtonClicked sends its
 * hero id with the bed index to BedManager.RequestForUsingBed, closing the popup through the
 * callback.
 */
using System;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinPopUpSelectBedroomUser : UiWindow {
    public UILabel TitleLabel;
    public StandardIconDefaultHolder UsingHeroIconHolder;
    public UILabel DurationLabel;
    public UILabel BedroomEffectDescLabel;
    public UILabel BedroomEffectDurationLabel;

    public CheckCost NecessaryGold;
    public CheckCost NecessaryGoldOnButton;
    public UILabel HeroListTitleLabel;
    public InventoryControllerHero HeroController;
    public UILabel NoCandidatesMessage;
    public UILabel ConfirmButtonText;
    public UILabel CancelButtonText;

    private int bedIndex;
    /// <summary>
    /// null means no hero is selected; otherwise it is the inventory icon currently checked.
    /// </summary>
    private InventoryIconContext<HeroData> selectedHeroIcon;

    public static UiWinPopUpSelectBedroomUser Create(int bedIndex)
    {
        UiWinPopUpSelectBedroomUser ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Bedroom/WinPopUpSelectBedroomUser") as UiWinPopUpSelectBedroomUser;
        ui.Init(bedIndex);
        ui.Show();

        return ui;
    }

    private void Init(int bedIndex)
    {
        this.bedIndex = bedIndex;

        var bedroom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Bedroom);

        // The bed index is shown one-based, as in the bed list.
        TitleLabel.text = ConstString.UI_Bedroom_BedTitle + " " + (bedIndex + 1);
        UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
        // A tap on the large icon deselects the hero, a long press opens its details, and an empty
        // icon ignores both.
        UsingHeroIconHolder.Icon.SetClickHandler((icon, isLongPress) =>
        {
            if (icon.HeroIconControl.TargetHeroData != null)
            {
                if (isLongPress)
                {
                    UIWinPopUpHeroDetail.CreateWithIcons(icon.HeroIconControl.TargetHeroData);
                }
                else
                {
                    RemoveHeroFromParty();
                }
            }
        });
        // The large icon stays hidden until AddHeroToParty fills it.
        UsingHeroIconHolder.Icon.gameObject.SetActive(false);
        var bedroomSpec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedroom.Level);
        var passiveId = bedroomSpec.PassiveID;
        var skillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveId, 0);

        // BB code is stripped from the skill description here but not in the result popup.
        BedroomEffectDescLabel.text = BBCodeProcedure.RemoveBBCode(GameInstance.Instance.SkillDescLangSpec.FindByName(skillSpec.UiDescriptionId));
        // The buff's lasting time is shown in whole minutes, truncated: 5400 s gives 90 and 100 s
        // gives 1.
        BedroomEffectDurationLabel.text = string.Format(ConstString.UI_Bedroom_EffectDuration, (int)TimeSpan.FromSeconds(bedroomSpec.MaintainTimeSec).TotalMinutes);

        var timeSpan = System.TimeSpan.FromSeconds(bedroomSpec.RunningTimeSec);
        // TotalHours is used instead of Hours, so a 93600 s run reads "26:00:00" rather than
        // wrapping at a day.
        DurationLabel.text = $"{(int)timeSpan.TotalHours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";

        HeroListTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;

        NecessaryGold.SetAmount(bedroomSpec.RequireGold);
        NecessaryGoldOnButton.SetAmount(bedroomSpec.RequireGold);
        ConfirmButtonText.text = ConstString.Confirm;
        CancelButtonText.text = ConstString.Cancel;

        // The two filters attached here keep only heroes with no active bedroom buff that are not
        // already in a bed.
        HeroController.Filter += (hero) =>
        {
            return !GameInstance.Instance.BedManager.HasBedroomBuff(hero.InstanceID);
        };
        HeroController.Filter += (hero) => { return !hero.ActionType.HasActionType(HeroActionType.InBed); };
        HeroController.SetCurrentSortingType(HeroSortingType.Next);
        HeroController.SetAutoBlindIcon();
        HeroController.SetAutoStatusLabel();
        HeroController.CreateListContents();
        HeroController.Clicked += (icon, isLongPress) =>
       {
           if (isLongPress)
           {
               UIWinPopUpHeroDetail.CreateWithIcons(icon.TargetData);
           }
           else
           {
               // Only heroes whose action type is DoNothing can be picked; taps on other heroes
               // are ignored without a message.
               if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
               {
                   return;
               }

               if (icon.IsChecked) //선택되어 있었으면
               {
                   RemoveHeroFromParty();
               }
               else
               {
                   // Clearing first keeps the selection single: picking B while A is selected
                   // unchecks A, then checks B.
                   RemoveHeroFromParty();
                   AddHeroToParty(icon);
               }
           }

       };

        // The candidate count after CreateListContents decides whether the empty message shows.
        if (HeroController.IconDataList.Length > 0)
        {
            NoCandidatesMessage.text = string.Empty;
        }
        else
        {
            NoCandidatesMessage.text = ConstString.UI_Bedroom_NoCandidatesMsg;
        }
    }

    /// <summary>
    /// Does nothing when no hero is selected, so both click handlers can call it freely.
    /// </summary>
    private void RemoveHeroFromParty()
    {
        if (selectedHeroIcon != null)
        {
            selectedHeroIcon.IsChecked = false;
            selectedHeroIcon.IsButtonColorActive = true;
            selectedHeroIcon = null;
            UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
            UsingHeroIconHolder.Icon.gameObject.SetActive(false);
        }
    }

    private void AddHeroToParty(InventoryIconContext<HeroData> icon)
    {
        icon.IsChecked = true;
        icon.IsButtonColorActive = false;
        // Keeping the icon itself lets RemoveHeroFromParty uncheck it later.
        selectedHeroIcon = icon;

        UsingHeroIconHolder.Icon.UpdateFrom(icon.TargetData);
        UsingHeroIconHolder.Icon.gameObject.SetActive(true);
    }

    public void OnConfirmButtonClicked()
    {
        // Without a selection, the player only gets a notification and no request is sent.
        if (selectedHeroIcon == null)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }
        GameInstance.Instance.BedManager.RequestForUsingBed(bedIndex, selectedHeroIcon.TargetData.InstanceID,
          OnButtonClicked_Base_Close);
    }

    /// <summary>
    /// Forwards to OnConfirmButtonClicked, so both entry points share the same selection check.
    /// </summary>
    public void ConditionCheckSuccessHandler()
    {
        OnConfirmButtonClicked();
    }
}
