/*
 * Draws one bed of the bedroom list: the bed index comes from the list data, and the live state is
 * read from BedManager.GetBedStates on every Init. A free bed shows the start layout. An occupied
 * bed switches to the sleeping layout through SetUsing, which starts a coroutine that counts down
 * to the finish time and then swaps in the done buttons. The buttons open the hero selection
 * popup, pay gems to finish early, cancel, or collect, and the last three also call
 * MenuItemNewIconControlProcedure.RemoveWork for the sleeping hero. Init serves as the refresh
 * path, called by UiWinBedroom.Refresh and passed as the cancellation callback.
 */
using System.Collections;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiBedItem : BaseListItem
{
    public class Data
    {
        public int BedIndex;
    }

    public StandardIconDefaultHolder UsingHeroIconHolder;

    public UILabel BedName;
    public UILabel BedroomDesc;

    public UIProgressBar ProgressBar;
    public UILabel RemainingTimeLabel;

    public UILabel UseButtonLabel;
    public UILabel ImmediatelyCompleteButtonLabel;
    public UILabel CancelButtonLabel;
    public UILabel CompleteButtonLabel;

    public GameObject StartGroup;
    public GameObject UsingInfoGroup;
    public GameObject InProgressButtonGroup;
    public GameObject OnDoneButtonGroup;

    private int bedIndex;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        // An object that is not a Data becomes null here, and the next line then throws.
        var data = obj as Data;

        bedIndex = data.BedIndex;

        Init();
    }

    public void Init()
    {
        UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();

        // Bed indexes are zero-based but shown one-based, so index 0 is titled with 1.
        BedName.text = ConstString.UI_Bedroom_BedTitle + " " + (bedIndex + 1);

        var bedroom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Bedroom);
        // The idle layout uses the current bedroom level, while SetUsing uses the level stored
        // with the occupied bed.
        var bedroomSpec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedroom.Level);

        var passiveId = bedroomSpec.PassiveID;
        var skillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveId, 0);

        BedroomDesc.text = string.Empty;
        ProgressBar.value = 0;
        // Before any timer runs, the label shows the full running time of the current bedroom
        // level.
        RemainingTimeLabel.text = new UTCDateTime(System.TimeSpan.FromSeconds(bedroomSpec.RunningTimeSec).Ticks).ToString("HH:mm:ss");
        UseButtonLabel.text = ConstString.UI_Bedroom_UseBedButtonText;
        ImmediatelyCompleteButtonLabel.text = ConstString.UI_ImmediatelyCompleteText;
        CancelButtonLabel.text = ConstString.ToCancel;
        CompleteButtonLabel.text = ConstString.UI_CompletedText;

        StartGroup.SetActive(true);
        UsingInfoGroup.SetActive(false);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(false);

        // Stops a timer left from an earlier Init, so a reused or refreshed row does not keep
        // writing an old countdown.
        StopAllCoroutines();

        var bedStates = GameInstance.Instance.BedManager.GetBedStates();

        var bedState = bedStates[bedIndex];

        // A null User means the bed is free, and the row keeps the start layout set above.
        if (bedState.User != null)
        {
            SetUsing(bedState.User, bedState.BedLevel, bedState.FinishTime);
        }
    }

    public void SetUsing(HeroData usingHero, int bedLevel, UTCDateTime finishTime)
    {
        UsingHeroIconHolder.Icon.UpdateFrom(usingHero, false);
        var spec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedLevel);
        var passiveId = spec.PassiveID;
        var skillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveId, 0);
        BedroomDesc.text = ConstString.UI_Bedroom_Sleeping;

        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(true);
        OnDoneButtonGroup.SetActive(false);

        // The timer coroutine later replaces the in-progress buttons with the done buttons.
        StartCoroutine(UpdateTimer(finishTime));

        MenuItemNewIconControlProcedure.UpdateBedRoom();
    }

    private IEnumerator UpdateTimer(UTCDateTime finishTime)
    {
        // The progress bar's full span is the running time of the current bedroom level, read once
        // when the timer starts.
        var bedroom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Bedroom);

        var bedroomSpec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedroom.Level);

        while (true)
        {
            var now = TimeManager.Now();

            if (now < finishTime)
            {
                var timeLeft = (finishTime - now);
                RemainingTimeLabel.text = (new UTCDateTime(timeLeft.Ticks)).ToString("HH:mm:ss");
                // Progress is the elapsed share of the running time: with 3600 s running time and
                // 900 s left, the bar shows 1 - 900/3600 = 0.75.
                ProgressBar.value = 1 - (float)timeLeft.Ticks / System.TimeSpan.FromSeconds(bedroomSpec.RunningTimeSec).Ticks;

                // Redraws every half second until the current time reaches finishTime.
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }

        RemainingTimeLabel.text = ConstString.UI_CompletedSleeping;
        ProgressBar.value = 1;

        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(true);
        BedroomDesc.text = ConstString.UI_Bedroom_SleepDone;
    }

    public void OnUseBedButtonClicked()
    {
        UiWinPopUpSelectBedroomUser.Create(bedIndex);
    }
    public void OnImmediatelyCompleteButtonClicked()
    {
        var bedStates = GameInstance.Instance.BedManager.GetBedStates();
        var bedState = bedStates[bedIndex];
        var startTime = bedState.StartTime;
        var finishTime = bedState.FinishTime;
        var now = TimeManager.Now();
        // User is read without a null check; the in-progress buttons that lead here are only shown
        // by SetUsing.
        var heroInstId = bedState.User.InstanceID;

        // If the sleep has already ended, the cost stays 0 and confirming leaves the bed for free.
        int gemCost = 0;
        if (now < finishTime)
        {
            // The full length comes from the bed's own start and finish times, so the cost matches
            // the level the bed was started with.
            var originalWorkTime = (finishTime - startTime);
            var timeLeft = (finishTime - now);
            gemCost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Bedroom,(int)timeLeft.TotalSeconds,(int)originalWorkTime.TotalSeconds);
        }

        UiWinSimpleConfirmUseGem.Create(gemCost, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified,
       () =>
       {
           // Gems are checked when the player confirms, not when the popup opens.
           if (AccountProcedure.CanPay(CostType.Gem, gemCost))
           {
               GameInstance.Instance.BedManager.RequestForLeavingBed(bedIndex, gemCost);
           }
           else
           {
               UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
           }
           MenuItemNewIconControlProcedure.RemoveWork(heroInstId);
       }, null);
    }

    public void OnCancelButtonClicked()
    {
        var bedStates = GameInstance.Instance.BedManager.GetBedStates();
        var bedState = bedStates[bedIndex];
        var heroInstId = bedState.User.InstanceID;

        UiWinSimpleConfirm.CreateB1(ConstString.UI_Bedroom_CancelWarningMsgModified,
            ()=>
            {
                // Init is passed as the callback, so the row redraws from the bed state after the
                // cancellation request finishes.
                GameInstance.Instance.BedManager.RequestForCancellationUsingBed(bedIndex,Init);
                MenuItemNewIconControlProcedure.RemoveWork(heroInstId);
            });
    }

    public void OnCompleteButtonClicked()
    {
        var bedStates = GameInstance.Instance.BedManager.GetBedStates();
        var bedState = bedStates[bedIndex];
        var heroInstId = bedState.User.InstanceID;

        // Collecting costs nothing, so the gem amount passed is 0.
        GameInstance.Instance.BedManager.RequestForLeavingBed(bedIndex, 0);
        MenuItemNewIconControlProcedure.RemoveWork(heroInstId);
    }
}
