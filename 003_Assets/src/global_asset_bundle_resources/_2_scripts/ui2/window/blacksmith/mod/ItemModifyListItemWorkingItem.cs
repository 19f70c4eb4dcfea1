/*
 * Shows a workbench job in progress: the target item, the worker hero icons, a progress bar and
 * the remaining time. A coroutine refreshes these once a second until FinishTime is reached. At
 * that point CheckDone swaps the in-progress buttons for the complete button group. The button
 * handlers pass the stored work and main window on to BlacksmithLaborManager, either directly or
 * through the cancel and instant-complete popup helpers.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using gartaVel.Engine.Time;
using System.Collections;

public class ItemModifyListItemWorkingItem : MonoBehaviour
{
    public StandardIconDefaultHolder TargetItem;
    public StandardIconDefaultHolder[] HeroList;
    public UIProgressBar ProgressBar;
    public UILabel RemainTimeLabel;
    public UILabel InstantCompleteLabel;
    public UILabel CancelLabel;
    public UILabel CompleteLabel;
    public GameObject InPorgressButtonGroup;
    public GameObject OnDoneButtonGroup;
    BlacksmithLabor currWork;

    UiWinItemModifyOption mainWindow;
    /// <summary>
    /// Each helper keeps the last work and window it was given, so one instance per row serves
    /// every popup it opens.
    /// </summary>
    private ItemModifyWorkingCancelControl workingCancelControl = new ItemModifyWorkingCancelControl();
    private ItemModifyWorkingInstantCompleteControl workingInstantCompleteControl = new ItemModifyWorkingInstantCompleteControl();

    public void InitWokingInfo(BlacksmithLabor work, UiWinItemModifyOption mainWindow)
    {
        this.currWork = work;
        this.mainWindow = mainWindow;

        InPorgressButtonGroup.SetActive(true);
        OnDoneButtonGroup.SetActive(false);

        InstantCompleteLabel.text = ConstString.ImmediateCommit;
        CompleteLabel.text = ConstString.ToComplete;
        CancelLabel.text = ConstString.ToCancel;

        TargetItem.Icon.UpdateFrom(work.TargetItem);

        this.SetHeroIcons();

        // A job that has already finished shows the done state at once, and no coroutine is
        // started.
        if (CheckDone() == true) return;
        this.StartCoroutine(this.UpdateRemainTimeGauge());
    }

    //g 노동하는 영웅들 아이콘
    private void SetHeroIcons()
    {
        //g 노동하는 역웅 아이콘
        for (int i = 0; i < this.currWork.Workers.Count; i++)
        {
            // Workers fill slots from the front. HeroList needs at least Workers.Count entries, or
            // the indexing fails.
            HeroList[i].Icon.UpdateFrom(this.currWork.Workers[i]);
        }

        //g 노동하지 않는 역웅 아이콘
        for (int i = this.currWork.Workers.Count; i < this.HeroList.Length; i++)
        {
            // The remaining slots are cleared so that icons from an earlier job do not stay
            // visible.
            HeroList[i].Icon.ClearAndShowBaseBackgroundImage();
        }
    }

    private IEnumerator UpdateRemainTimeGauge()
    {
        while (true)
        {
            if (CheckDone()) //g 작업이 끝났으면 if문 돌고 break
                yield break;

            UTCDateTime finishTime = currWork.FinishTime;
            System.TimeSpan remainTime = finishTime.Subtract(TimeManager.Now()); //g 작업이 끝날 시간 - 현재 시간
            // Example: 90 s left of a 360 s job gives 1 - 90/360 = 0.75.
            ProgressBar.value = 1 - (float)(remainTime.TotalSeconds / currWork.WorkDurationInSecond); 
            RemainTimeLabel.text = DurationUIProcedure.GetDurationLabel(remainTime);
            // The loop ends only through CheckDone, so the gauge keeps updating once a second
            // until FinishTime.
            yield return new WaitForSeconds(1);
        }
    }

    private bool CheckDone()
    {
        if (this.CheckFinishTimeReached()) //g 작업 종료 시간이 다 된경우
        { 
            this.ProgressBar.value = 1; //g 프로그래스 바 꽉참
            this.RemainTimeLabel.text = ConstString.UI_CompletedItemModify;
            this.InPorgressButtonGroup.SetActive(false);
            this.OnDoneButtonGroup.SetActive(true);
            return true;
        }

        return false;
    }

    private bool CheckFinishTimeReached()
    {
        UTCDateTime finishTime = this.currWork.FinishTime; //g 작업 종료 시간
        UTCDateTime now = TimeManager.Now();

        // A finish time equal to now already counts as reached.
        if (finishTime <= now) //g 작업 종료 시간이 다 됐는지
            return true;

        return false;
    }

    public void OnCompleteButtonClicked()
    {
        // Clicks before FinishTime are ignored. The false and 0 arguments differ from the instant
        // path, which passes true and its gem cost.
        if (CheckFinishTimeReached() == true)
        {
            GameInstance.Instance.PlayerData.BlacksmithLaborManager.CompleteWork(currWork, this.mainWindow, false, 0);
        }
    }

    public void OnCancelButtonClicked()
    {
        workingCancelControl.CreateCancelPopup(currWork, this.mainWindow);
    }

    public void OnInstantCompleteButtonClicked()
    {
        workingInstantCompleteControl.CreateInstantCompletePopup(currWork, this.mainWindow);
    }

}
