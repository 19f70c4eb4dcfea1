/*
 * Prices and requests early completion of a workbench job. While time is left, the player must
 * confirm a gem cost first. Once the finish time has passed, it completes at once with a cost of
 * zero.
 */
using Inn.Network.API.Definitions.Types;
using System;

public class ItemModifyWorkingInstantCompleteControl
{
    BlacksmithLabor work;
    int gemCost;
    UiWinItemModifyOption mainWindow;

    public void CreateInstantCompletePopup(BlacksmithLabor work, UiWinItemModifyOption mainWindow)
    {
        this.work = work;
        this.mainWindow = mainWindow;

        TimeSpan workTimeAmount = work.FinishTime - work.StartTime; //g 제작하는데 걸리는 시간
        // This is the time left until FinishTime, which stays positive while the job runs.
        TimeSpan elapsedTime = work.FinishTime.Subtract(TimeManager.Now()); //g 제작하는데 걸리는 총 시간 - 현재 시간

        if (elapsedTime.TotalSeconds > 0)
        {
            // The cost is computed from the whole seconds left and the modify spec's RunningTime.
            // A cancelled confirm leaves the job untouched.
            this.gemCost = CommonCalculator.GetImmediatelyCompleteGemCost(
                WorkType.BlacksmithModify,
                (int)elapsedTime.TotalSeconds,
                work.ModifySpec.RunningTime);

            //g "%d젬을 사용하여 즉시 수행하시겠습니까?"
            UiWinSimpleConfirmUseGem.Create(
                this.gemCost,
                ConstString.UI_UseGemForImmediateCompletionConfirmMsgFormatModified,
                RequestInstantComplete,
                null);
        }
        else
        {
            this.gemCost = 0;
            // With no time left there is no prompt, and the call passes a gem cost of 0.
            RequestInstantComplete();
        }
    }

    private void RequestInstantComplete()
    {
        // gemCost 가 0일때, 젬 사용 불필요.
        GameInstance.Instance.PlayerData.BlacksmithLaborManager.CompleteWork(work, this.mainWindow, true, this.gemCost);
    }
}
