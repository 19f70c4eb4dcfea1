/*
 * Shows one cooking recipe row and the job running on it. Init, reached through OnSetItemData or
 * called directly, stores the spec and labor, fills in the reward icon and name, and chooses the
 * start group when there is no labor or the in-progress or done group when there is. While a job
 * exists, UpdateTimer keeps the row current. The button handlers start a job through the worker
 * picker, or complete, instantly complete for gems, or cancel through RestaurantDataManager, then
 * ask the UiWinRestaurant found in Init to rebuild its cook list.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections;
using UnityEngine;
using gartaVel.Engine.Time;

public class UiRestaurantItem : BaseListItem 
{
    public StandardIconDefaultHolder TargetItemHolder;
    public UILabel TargetItemName;
    public UIProgressBar ProgressBar;
    public UILabel RemainingTimeLabel;
    public UILabel UseButtonLabel;
    public UILabel ImmediatelyCompleteButtonLabel;
    public UILabel CancelButtonLabel;
    public UILabel CompleteButtonLabel;
    public StandardIconDefaultHolder[] Workers;
    public GameObject StartGroup;
    public GameObject UsingInfoGroup;
    public GameObject InProgressButtonGroup;
    public GameObject OnDoneButtonGroup;
    /// <summary>
    /// Null when the recipe has no job; Init, the timer and the complete and cancel buttons all
    /// read it.
    /// </summary>
    RestaurantLabor labor;
    [HideInInspector]
    public RestaurantSpec spec { get; private set; }

    public class Data
    {
        public RestaurantSpec Spec;
        public RestaurantLabor Labor;
    }

    UiWinRestaurant window;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        Data data = obj as Data;

        Init(data.Spec, data.Labor);
    }

    public void Init(RestaurantSpec dataSpec, RestaurantLabor dataLabor)
    {
        spec = dataSpec;
        labor = dataLabor;

        ItemGenBaseSpec gen = GameInstance.Instance.ItemGenSpec.FindBaseSpec(spec.RewardItemIndex);
        TargetItemHolder.Icon.UpdateFrom(gen, true);
        TargetItemHolder.Icon.SetClickHandlerType(StandardIconClickHandler.NoClick);
        // Shows the name with the reward count range, e.g. min 2 and max 5 give "(x2 ~ x5)".
        TargetItemName.text = string.Format("{0} (x{1} ~ x{2})", GameInstance.Instance.ItemNameLangSpec.FindByName(gen.UiNameId), spec.RewardItemMinCount, spec.RewardItemMaxCount);
        UseButtonLabel.text = ConstString.UI_ToCook_Text;
        ImmediatelyCompleteButtonLabel.text = ConstString.UI_ImmediatelyCompleteText;
        CancelButtonLabel.text = ConstString.ToCancel;
        CompleteButtonLabel.text = ConstString.UI_CompletedText;
        

        // Stops any timer from an earlier Init, so only one timer runs per row after repeated
        // calls.
        StopAllCoroutines();
        if(labor == null)
        {
            StartGroup.SetActive(true);
            UsingInfoGroup.SetActive(false);
            InProgressButtonGroup.SetActive(false);
            OnDoneButtonGroup.SetActive(false);
        }
        else
        {
            StartGroup.SetActive(false);
            UsingInfoGroup.SetActive(true);

            StartCoroutine(UpdateTimer());

            for (int i = 0; i < labor.Workers.Count; i++)
            {
                Workers[i].Icon.UpdateFrom(labor.Workers[i], false);
            }
            // Worker slots beyond the labor's worker count are reset to the empty background.
            for (int i = labor.Workers.Count; i < Workers.Length; i++)
            {
                Workers[i].Icon.ClearAndShowBaseBackgroundImage();
            }
            

            // Picks the buttons by whether FinishTime is still ahead; the timer switches to the
            // done group once it passes.
            if(labor.FinishTime > TimeManager.Now())
            {
                InProgressButtonGroup.SetActive(true);
                OnDoneButtonGroup.SetActive(false);
            }
            else
            {
                InProgressButtonGroup.SetActive(false);
                OnDoneButtonGroup.SetActive(true);
            }
        }

        // Adds the drag-scroll component only once, so dragging on the icon scrolls the list.
        if (TargetItemHolder.Icon.gameObject.GetComponent<UIDragScrollView>() == null)
            TargetItemHolder.Icon.gameObject.AddComponent<UIDragScrollView>();
        window = FindObjectOfType<UiWinRestaurant>();
    }

    /// <summary>
    /// Every half second shows the remaining time and sets the fill to elapsed over total; e.g. a
    /// 10-minute job with 4 minutes left gives 1 - 4/10 = 0.6. Once now reaches FinishTime it fills
    /// the bar, shows the done buttons and the completed text, and ends.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        while (true)
        {
            UTCDateTime startTime = labor.StartTime;
            UTCDateTime finishTime = labor.FinishTime;
            UTCDateTime now = TimeManager.Now();

            if (now < finishTime)
            {
                TimeSpan totalTime = finishTime - startTime;
                TimeSpan timeLeft = finishTime - now;
                RemainingTimeLabel.text = DurationUIProcedure.GetDurationLabel(timeLeft);

                ProgressBar.value = 1.0f - ((float)timeLeft.Ticks / (float)totalTime.Ticks);

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }

        ProgressBar.value = 1.0f;
        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(true);

        RemainingTimeLabel.text = ConstString.UI_CompletedCook;
    }

    public void OnStartButtonClicked()
    {
        UiWinPopUpSelectCookWorker.Create(this);
    }

    public void OnCompleteButtonClicked()
    {
        GameInstance.Instance.PlayerData.RestaurantDataManager.CompleteWork(labor, delegate
        {
            UpdateList();
        });
    }

    public void OnInstantCompleteButtonClicked()
    {
        UTCDateTime startTime = labor.StartTime;
        UTCDateTime finishTime = labor.FinishTime;
        TimeSpan totalTime = finishTime - startTime;
        TimeSpan timeLeft = finishTime - TimeManager.Now();
        // The gem cost comes from the remaining whole seconds and the spec's RunningTime.
        int gemCost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Cook, (int)timeLeft.TotalSeconds, spec.RunningTime);

        // The work completes only after the player confirms the gem cost; the list update runs in
        // the manager's callback.
        UiWinSimpleConfirmUseGem.Create(
            gemCost,
            ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified,
            delegate
            {
                GameInstance.Instance.PlayerData.RestaurantDataManager.CompleteWork(labor, delegate
                {
                    UpdateList();
                });
            }
        );
    }

    public void OnCancelButtonClicked()
    {
        // Jobs flagged isUseQuestItem cannot be cancelled, so a notice is shown instead of the
        // confirm dialog.
        if (labor.isUseQuestItem == false)
        {
            UiWinSimpleConfirm.CreateB1(
                ConstString.UI_Restaurant_CancelCookMsg,
                delegate
                {
                    GameInstance.Instance.PlayerData.RestaurantDataManager.CancelWork(labor, delegate
                    {
                        UpdateList();
                    });
                }
            );
        }
        else
        {
            UiWinSimpleNotification.CreateA1(
                ConstString.UI_QuestCookCannotBeCanceled
            );
        }
    }

    /// <summary>
    /// Uses the window found by FindObjectOfType during Init.
    /// </summary>
    void UpdateList()
    {
        window.UpdateCookList();
    }
}
