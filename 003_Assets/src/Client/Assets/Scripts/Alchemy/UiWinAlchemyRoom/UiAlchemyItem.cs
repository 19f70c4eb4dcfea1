/*
 * Shows one alchemy recipe as a list row and, when a labor record is attached, the production that
 * is running for it. Init fills the reward icon, the item name and the button captions. It then
 * picks one of three layouts: the start group when there is no labor, the in-progress buttons
 * while the finish time is still ahead, and the done buttons once it has passed. While a labor
 * exists, a coroutine refreshes the remaining time and the progress bar every half second, then
 * switches the row to the done layout when time runs out. The complete, instant-complete and
 * cancel handlers go through AlchemyDataManager, and their callbacks ask the room window to
 * rebuild its list.
 */
using System.Collections;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiAlchemyItem : BaseListItem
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

    private AlchemyLabor labor;
    private UiWinAlchemyRoom window;

    [HideInInspector]
    public AlchemySpec spec { get; private set; }

    /// <summary>
    /// The list passes a Data entry here, and its spec and labor go straight to Init, so a row can
    /// also be filled by calling Init directly.
    /// </summary>
    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        var data = obj as Data;

        Init(data.Spec, data.Labor);
    }

    public void Init(AlchemySpec dataSpec, AlchemyLabor dataLabor)
    {
        this.spec = dataSpec;
        this.labor = dataLabor;

        var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(this.spec.RewardItemIndex);
        TargetItemHolder.Icon.UpdateFrom(itemSpec, true);
        TargetItemName.text = GameInstance.Instance.ItemNameLangSpec.FindByName(itemSpec.UiNameId);

        UseButtonLabel.text = ConstString.UI_ToProduct_Text;
        ImmediatelyCompleteButtonLabel.text = ConstString.UI_ImmediatelyCompleteText;
        CancelButtonLabel.text = ConstString.ToCancel;
        CompleteButtonLabel.text = ConstString.UI_CompletedText;

        // The row object is reused for other entries, so any timer started for a previous labor is
        // stopped first. Without this, an old coroutine would keep writing another labor's times
        // into these labels.
        StopAllCoroutines();

        if (this.labor == null)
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

            // The first loop fills one slot per assigned worker, and the second blanks the slots
            // left over. For example, 2 workers and 3 slots fill slots 0 and 1 and clear slot 2.
            // The code expects no more workers than there are slots.
            for (var i = 0; i < this.labor.Workers.Count; i++)
            {
                Workers[i].Icon.UpdateFrom(this.labor.Workers[i]);
            }

            for (var i = this.labor.Workers.Count; i < Workers.Length; i++)
            {
                Workers[i].Icon.ClearAndShowBaseBackgroundImage();
            }

            // This uses the same test as UpdateTimer, so the buttons shown now match what the
            // coroutine will show on its first pass.
            if (this.labor.FinishTime > TimeManager.Now())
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

        // 드래그 처리
        if (TargetItemHolder.Icon.gameObject.GetComponent<UIDragScrollView>() == null)
            TargetItemHolder.Icon.gameObject.AddComponent<UIDragScrollView>();

        // The room window is looked up here because UpdateList needs it after the server calls.
        // The handlers therefore depend on Init having run.
        this.window = FindObjectOfType<UiWinAlchemyRoom>();
    }

    /// <summary>
    /// Start and finish are re-read from the labor on every pass. Example: start 10:00, finish
    /// 10:10 and now 10:04 give total 600 s and left 360 s, so progress = 1 - 360/600 = 0.4. When
    /// now reaches finish, the loop ends, the bar is set to full and the done layout replaces the
    /// in-progress buttons.
    /// </summary>
    private IEnumerator UpdateTimer()
    {
        while (true)
        {
            var startTime = this.labor.StartTime;
            var finishTime = this.labor.FinishTime;
            var now = TimeManager.Now();

            if (now < finishTime)
            {
                var totalTime = finishTime - startTime;
                var timeLeft = finishTime - now;

                RemainingTimeLabel.text = DurationUIProcedure.GetDurationLabel(timeLeft);
                ProgressBar.value = 1f - ((float)timeLeft.Ticks / (float)totalTime.Ticks);
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                break;
            }
        }

        ProgressBar.value = 1f;
        StartGroup.SetActive(false);
        UsingInfoGroup.SetActive(true);
        InProgressButtonGroup.SetActive(false);
        OnDoneButtonGroup.SetActive(true);
        RemainingTimeLabel.text = ConstString.ProductComplete;
    }

    /// <summary>
    /// Opens the worker selection popup and hands it this row, so the popup can read this row's
    /// spec.
    /// </summary>
    public void OnStartButtonClicked()
    {
        UiWinPopUpSelectAlchemyWorker.Create(this);
    }   

    public void OnCompleteButtonClicked()
    {
        GameInstance.Instance.PlayerData.AlchemyDataManager.CompleteWork(this.labor, () => 
            {
                UpdateList();
            });
    }

    /// <summary>
    /// The gem cost comes from the whole seconds still remaining and the spec's RunningTime. After
    /// the player confirms the gem use, it runs the same CompleteWork call as the normal complete
    /// button.
    /// </summary>
    public void OnInstantCompleteButtonClicked()
    {
        var startTime = this.labor.StartTime;
        var endTime = this.labor.FinishTime;
        var runningTime = endTime - startTime;
        var remainingTime = endTime - TimeManager.Now();

        var cost = CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Alchemy, (int)remainingTime.TotalSeconds, this.spec.RunningTime);
        UiWinSimpleConfirmUseGem.Create(cost, ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified,
            () =>
            {
                GameInstance.Instance.PlayerData.AlchemyDataManager.CompleteWork(this.labor, () =>
                {
                    UpdateList();
                });
            }
        );
    }

    /// <summary>
    /// Cancelling only reaches the data manager after the player accepts the confirmation popup;
    /// declining does nothing.
    /// </summary>
    public void OnCancelButtonClicked()
    {
        UiWinSimpleConfirm.CreateB1(ConstString.UI_Alchemy_CancelProductMsg,
            () =>
            {
                GameInstance.Instance.PlayerData.AlchemyDataManager.CancelWork(this.labor, () =>
               {
                    UpdateList();
               });
            }
        );
    }

    /// <summary>
    /// This asks the room window found in Init to rebuild its list, which refills the rows with
    /// fresh labor state.
    /// </summary>
    private void UpdateList()
    {
        this.window.UpdateAlchemyList();
    }

    /// <summary>
    /// Payload a list row receives. A null Labor means no production is running for this spec, so
    /// the row shows its start layout.
    /// </summary>
    public class Data
    {
        public AlchemySpec Spec;
        public AlchemyLabor Labor;
    }
}
