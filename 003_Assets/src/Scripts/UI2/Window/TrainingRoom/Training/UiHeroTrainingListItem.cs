/*
 * Shows one training slot in the training tab and drives its three states: idle, training in
 * progress and training finished. OnSetItemData receives the slot's Data and calls Init, which
 * resets the row to idle and switches to SetUsing when the player's training data holds a record
 * for this slot. SetUsing starts the UpdateTimer coroutine, which moves the progress bar until the
 * finish time and then shows the done buttons. The button handlers open the trainee picker, or
 * they complete or cancel the record; completion ends in ProcessResult, which grants experience
 * and opens the result popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using UnityEngine;

public class UiHeroTrainingListItem : BaseListItem
{
    /// <summary>
    /// Item payload built by the training tab, one per slot: the owning tab, which the trainee
    /// picker needs so it can rebuild the tab later, and the zero-based slot index.
    /// </summary>
    public class Data
    {
        public UiWinTrainingRoomTrainingTab ParentWindow;
        public int ScareCrowIndex;
    }

    public StandardIconDefaultHolder UsingHeroIconHolder;
    
    public UILabel TrainingItemName;
    public UILabel TrainingDesc;
    public UIProgressBar ProgressBar;
    public UILabel RemainingTimeLabel;
    public UILabel TrainButtonLabel;
    public UILabel ImmediatelyCompleteButtonLabel;
    public UILabel CancelButtonLabel;
    public UILabel CompleteButtonLabel;
    public GameObject StartGroup;
    public GameObject UsingInfoGroup;
    public GameObject InProgressButtonGroup;
    public GameObject OnDoneButtonGroup;

    /// <summary>
    /// Null until OnSetItemData gets a Data payload; Init and the button handlers read it without a
    /// null check.
    /// </summary>
    Data ConnectedData;

    /// <summary>
    /// Set in SetUsing and read by ProcessResult, so it holds the hero of the last training shown
    /// in this row.
    /// </summary>
    HeroData targetHero;
    /// <summary>
    /// Null when the slot is free; a non-null value is what sends Init on to SetUsing.
    /// </summary>
    HeroTrainingInfo trainingInfo;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        // When the payload is not a Data, the row logs an error and keeps whatever it showed
        // before, because Init is skipped.
        ConnectedData = obj as Data;

        if(ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiHeroTrainingListItem.Data");
            return;
        }

        Init();
    }

    /// <summary>
    /// Also called by the tab's Refresh and as the cancel callback, so it must fully reset the row
    /// before it looks up the slot's record again.
    /// </summary>
    public void Init()
    {
        // The index is shown one-based, so slot 0 reads as the scarecrow text followed by 1.
        TrainingItemName.text = string.Format("{0} {1}", ConstString.UI_Trainingroom_ScareCrow, (ConnectedData.ScareCrowIndex + 1));
        UsingHeroIconHolder.Icon.ClearAndShowBaseBackgroundImage();
        
        var trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var currentTrainingRoomSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(trainingRoom.Level);
        
        TrainingDesc.text = string.Empty;
        ProgressBar.value = 0;

        // An idle slot shows the full duration of the room's current level as its remaining time.
        RemainingTimeLabel.text = new UTCDateTime(TimeSpan.FromSeconds(currentTrainingRoomSpec.RunningTimeSec).Ticks).ToString("HH:mm:ss");
        
        TrainButtonLabel.text = ConstString.UI_TrainingRoom_TrainButtonText;
        ImmediatelyCompleteButtonLabel.text = ConstString.UI_ImmediatelyCompleteText;
        CancelButtonLabel.text = ConstString.ToCancel;
        CompleteButtonLabel.text = ConstString.UI_CompletedText;

        StartGroup.SetActive(true);
        UsingInfoGroup.SetActive(false);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(false);

        // Stops any timer from an earlier Init, so two UpdateTimer loops never write to the same
        // labels.
        StopAllCoroutines();

        trainingInfo = GameInstance.Instance.PlayerData.TrainingDataManager.GetTrainingInfo(ConnectedData.ScareCrowIndex);

        if(trainingInfo != null)
        {
            SetUsing();
        }
    }

    public void SetUsing()
    {
        targetHero = GameInstance.Instance.PlayerData.HeroManager.FindById(trainingInfo.TraineeId);
        UsingHeroIconHolder.Icon.UpdateFrom(targetHero);

        var currentTrainingRoomSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(trainingInfo.TrainingRoomLevel);
        
        TrainingDesc.text = ConstString.UI_Trainingroom_TrainingInProgress;

        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(true);
        OnDoneButtonGroup.SetActive(false);

        // The timer counts toward the record's own finish time and takes over the row's display
        // from here on.
        StartCoroutine(UpdateTimer(trainingInfo.FinishTime));
        MenuItemNewIconControlProcedure.UpdateTrainingRoom();
    }

    /// <summary>
    /// Checks the clock every half second. When the finish time has already passed at the start,
    /// the loop breaks on its first check and the done state shows at once.
    /// </summary>
    IEnumerator UpdateTimer(UTCDateTime finishTime)
    {
        var trainingRoom = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var currentTrainingRoomSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(trainingRoom.Level);

        while (true)
        {
            var now = TimeManager.Now();

            if (now < finishTime)
            {
                var timeLeft = finishTime - now;

                RemainingTimeLabel.text = new UTCDateTime(timeLeft.Ticks).ToString("HH:mm:ss");
                // The fraction comes from the current level's running time, e.g. a RunningTimeSec
                // of 3600 with 900 seconds left gives 1 - 900/3600 = 0.75.
                ProgressBar.value = 1f - ((float)timeLeft.Ticks / (float)TimeSpan.FromSeconds((double)currentTrainingRoomSpec.RunningTimeSec).Ticks);

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }

        RemainingTimeLabel.text = ConstString.UI_CompletedTraining;
        ProgressBar.value = 1f;

        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(true);

        TrainingDesc.text = ConstString.UI_Trainingroom_TrainingDone;
    }

    public void OnTrainButtonClicked()
    {
        UiWinPopUpSelectTrainee.Create(ConnectedData.ParentWindow, ConnectedData.ScareCrowIndex);
    }

    /// <summary>
    /// Prices an instant finish from the seconds left and the total seconds of this record, both
    /// cut down to whole seconds. When the finish time has already passed, the cost stays 0.
    /// </summary>
    public void OnImmediatelyCompleteButtonClicked()
    {
        UTCDateTime startTime = trainingInfo.StartTime;
        UTCDateTime finishTime = trainingInfo.FinishTime;
        UTCDateTime now = TimeManager.Now();
        int gemCost = 0;

        if (now < finishTime)
        {
            TimeSpan totalTimeSpan = finishTime - startTime;
            TimeSpan timeLeft = finishTime - now;
            gemCost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Training, (int)timeLeft.TotalSeconds, (int)totalTimeSpan.TotalSeconds);
        }

        // The confirm popup shows the cost, and its callback checks the player's gems before it
        // asks the training data manager to complete the training.
        UiWinSimpleConfirmUseGem.Create(gemCost, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified, () =>
        {
            // 현재 Gem으로 스피드 업을 할 수 있는지 체크
            if (!AccountProcedure.CanPay(CostType.Gem, gemCost))
            {
                UiWinSimpleConfirm.CreateNotEnoughGemPopUp();
            }
            else
            {
                GameInstance.Instance.PlayerData.TrainingDataManager.CompleteTraining(trainingInfo.TraineeId, gemCost, ProcessResult);
            }

            MenuItemNewIconControlProcedure.RemoveWork(trainingInfo.TraineeId);
        });
    }

    /// <summary>
    /// Shown only after the timer ends, so completion is requested with a gem cost of 0.
    /// </summary>
    public void OnCompleteButtonClicked()
    {
        GameInstance.Instance.PlayerData.TrainingDataManager.CompleteTraining(trainingInfo.TraineeId, 0, ProcessResult);
        MenuItemNewIconControlProcedure.RemoveWork(trainingInfo.TraineeId);
    }

    public void OnCancelButtonClicked()
    {
        // Cancelling needs a confirmation first, and Init is passed as the callback so the row
        // returns to idle once the cancel is processed.
        UiWinSimpleConfirm.CreateB1(ConstString.UI_TrainingRoom_CancelTrainingWarningMsg, () =>
        {
            GameInstance.Instance.PlayerData.TrainingDataManager.CancelTraining(trainingInfo.TraineeId, Init);
            MenuItemNewIconControlProcedure.RemoveWork(trainingInfo.TraineeId);
        });
    }
    
    /// <summary>
    /// Runs after a completion is processed. The experience comes from the room's current level,
    /// and the hero's level is read before HandleExpGained so the popup can compare old and new
    /// levels.
    /// </summary>
    void ProcessResult()
    {
        var tr = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var trSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(tr.Level);

        int additionalExp = trSpec.TrainingExp;
        int heroOldLevel = targetHero.CurrentLevel;
        HeroProcedure.HandleExpGained(targetHero, additionalExp);

        WinPopUpHeroTrainingResult.Create(targetHero, heroOldLevel, additionalExp);
    }
}
