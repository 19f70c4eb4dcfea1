/// <summary>
/// Asks the player to confirm, and only on confirmation tells BlacksmithLaborManager to cancel the
/// stored work; the fields exist because the confirm callback takes no arguments.
/// </summary>
public class ItemModifyWorkingCancelControl
{
    BlacksmithLabor work;
    UiWinItemModifyOption mainWindow;

    public void CreateCancelPopup(BlacksmithLabor work, UiWinItemModifyOption mainWindow)
    {
        this.work = work;
        this.mainWindow = mainWindow;

        //g "선택한 명령을 취소 하시겠습니까?"
        UiWinSimpleConfirm.CreateB1(ConstString.UI_Blacksmith_ItemModify_CancelConfirm, RequestCancel);
    }

    void RequestCancel()
    {
        //g 제작 취소
        GameInstance.Instance.PlayerData.BlacksmithLaborManager.CancelWork(this.work, this.mainWindow);
    }
}
