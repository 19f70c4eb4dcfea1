/*
 * Popup that picks one hero to train on a given scarecrow slot. Create stores the slot index
 * before Init, because Init shows that index in the title and uses it later to start the training.
 * Init fills the cost and duration labels from the training room's current level spec and builds a
 * hero list that leaves out max-level heroes. Tapping a hero keeps at most one hero selected,
 * through selectedHeroIcon. The confirm path, ConditionCheckSuccessHandler, checks that a hero is
 * selected and that there is enough stamina, then starts the training and closes the popup, and
 * then rebuilds the parent tab.
 */
using System;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Assets.UI;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using UnityEngine;

public class UiWinPopUpSelectTrainee : UiWindow
{
    public UILabel TitleLabel;
    public StandardIconDefaultHolder UsingHeroIconHolder;

    public UILabel TrainingDesc;
    public UILabel DurationLabel;
    public CheckCost StaminaCost;
    public CheckCost NecessaryGold; //버튼옆 라벨
    public CheckCost NecessaryGoldOnButton; //버튼 위 라벨

    public UILabel HeroListTitleLabel;

    public InventoryControllerHero HeroController;
    public UILabel NoCandidatesMessage;
    public UILabel ConfirmButtonText;
    public UILabel CancelButtonText;

    UiWinTrainingRoomTrainingTab parentWindow;
    /// <summary>
    /// Zero-based slot index, set by Create before Init runs.
    /// </summary>
    int scareCrowIndex;

    /// <summary>
    /// The one hero currently chosen, or null; RemoveHeroFromParty and AddHeroToParty are the only
    /// places that change it.
    /// </summary>
    InventoryIconContext<HeroData> selectedHeroIcon;

    public static UiWinPopUpSelectTrainee Create(UiWinTrainingRoomTrainingTab parentWindow, int scareCrowIndex)
    {
        var go = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/TrainingRoom/Training/WinPopUpSelectTrainingHero");
        var component = go as UiWinPopUpSelectTrainee;
        // Has to be set before Init, which formats the title with this index.
        component.scareCrowIndex = scareCrowIndex;
        component.Init(parentWindow);
        component.Show();
        return component;
    }

    void Init(UiWinTrainingRoomTrainingTab parentWindow)
    {
        this.parentWindow = parentWindow;

        //이 창이 몇번 허수아비를 위한 창인지 알려주자
        TitleLabel.text = string.Format("{0} {1}", ConstString.UI_Trainingroom_ScareCrow, scareCrowIndex + 1);
        UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
        // Tapping the large icon while it shows a hero clears the selection, just as tapping the
        // checked hero in the list does.
        UsingHeroIconHolder.Icon.SetClickHandler((icon, isLongPress) =>
        {
            if (icon.HeroIconControl.TargetHeroData != null)
            {
                RemoveHeroFromParty();
            }
        });

        var trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var currentTrainingRoomSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(trainingRoom.Level);
        
        TrainingDesc.text = string.Format(ConstString.UI_TrainingRoom_HeroGainExpFormatInListItem, currentTrainingRoomSpec.TrainingExp);
        var t = TimeSpan.FromSeconds((double)currentTrainingRoomSpec.RunningTimeSec);
        // Whole hours are used so that durations of a day or more still read correctly, e.g. 90000
        // seconds shows as 25:00:00.
        DurationLabel.text = string.Format("{0:00}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
        
        HeroListTitleLabel.text = ConstString.UI_Blacksmith_ItemModify_TargetHeroTitle;

        int staminaRequired = currentTrainingRoomSpec.RequireStamina;

        StaminaCost.SetAmount(staminaRequired);
        NecessaryGold.SetAmount(currentTrainingRoomSpec.RequireGold);
        NecessaryGoldOnButton.SetAmount(currentTrainingRoomSpec.RequireGold);

        ConfirmButtonText.text = ConstString.Confirm;
        CancelButtonText.text = ConstString.Cancel;

        HeroController.SetAutoBlindIcon();
        HeroController.SetAutoStatusLabel();
        // Heroes already at their spec's max level are left out, since they could not gain from
        // training.
        HeroController.Filter += (hero) => { return hero.CurrentLevel < hero.HeroSpec.MaxLevel; };
        HeroController.SetSortActionTypeFirst();
        HeroController.CreateListContents(null, false, false);
        HeroController.Clicked += (icon, isLongPress) =>
        {
            if(isLongPress) //길게 누르면 영웅 상세창 뜨게 하기
            {
                UIWinPopUpHeroDetail.CreateWithIcons(icon.TargetData);
            }
            else
            {
                // Heroes whose action type is anything other than DoNothing can't be picked; the
                // tap is ignored.
                if (!icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
                    return;

                if (icon.IsChecked)
                {
                    RemoveHeroFromParty();
                }
                else
                {
                    // Clears the earlier pick before adding the new one, so only one hero is ever
                    // checked.
                    RemoveHeroFromParty();
                    AddHeroToParty(icon);
                }
            }
        };

        // Checked after CreateListContents so the count reflects the filtered list.
        if (HeroController.IconDataList.Length > 0)
            NoCandidatesMessage.text = string.Empty;
        else
            NoCandidatesMessage.text = ConstString.UI_TrainingRoom_NoCandidatesMsg_Modified;
    }

    /// <summary>
    /// Does nothing when no hero is selected; otherwise it unchecks the icon, restores its button
    /// colour and resets the large icon to its empty background.
    /// </summary>
    void RemoveHeroFromParty()
    {
        if (selectedHeroIcon != null)
        {
            selectedHeroIcon.IsChecked = false;
            selectedHeroIcon.IsButtonColorActive = true;
            selectedHeroIcon = null;

            UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
        }
    }

    void AddHeroToParty(InventoryIconContext<HeroData> icon)
    {
        //영웅을 올리고 아이콘은 amble로 설정
        icon.IsChecked = true;
        icon.IsButtonColorActive = false;

        selectedHeroIcon = icon;

        UsingHeroIconHolder.Icon.UpdateFrom(icon.TargetData);
    }

    /// <summary>
    /// Reached only through ConditionCheckSuccessHandler, which has already made sure
    /// selectedHeroIcon is set.
    /// </summary>
    void OnConfirmButtonClicked()
    {
        var heroInfo = selectedHeroIcon.TargetData;

        GameInstance.Instance.PlayerData.TrainingDataManager.StartNewTraining(heroInfo.InstanceID, scareCrowIndex, CloseAndInitParent);
    }

    /// <summary>
    /// Runs after the server accepts the new training. Initialize rebuilds every slot row, so the
    /// chosen slot now shows the running training.
    /// </summary>
    void CloseAndInitParent()
    {
        OnButtonClicked_Base_Close();
        parentWindow.Initialize();
    }

    public void ConditionCheckSuccessHandler()
    {
        //파티 조건 충족시 스태미나 검사
        if (selectedHeroIcon == null)
        {
            UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
            return;
        }

        var tr = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var trSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(tr.Level);

        // Compares against the current level's stamina requirement, the same value the popup
        // showed in StaminaCost.
        if (GameInstance.Instance.PlayerData.AccountData.Stamina < trSpec.RequireStamina)
        {
            CommonProcedure.CreateNotEnoughStaminaPopUp();
        }
        else
        {
            OnConfirmButtonClicked();
        }
    }
}
