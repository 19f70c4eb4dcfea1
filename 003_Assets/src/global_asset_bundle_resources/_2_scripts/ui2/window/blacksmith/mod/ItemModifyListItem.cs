/*
 * Fills one workbench row of the item-modify list. OnSetItemData receives a Data bundle and asks
 * BlacksmithWorkbenchManager for the work on that bench. It then shows either the start group
 * through Init or the in-progress group through InitWokingItem. Both paths set the title from the
 * blacksmith level and bench index before switching which group is active.
 */
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using UnityEngine;

public class ItemModifyListItem : BaseListItem
{
    public UILabel WorkTableTitleLabel;
    public ItemModifyListEmptyItem WorkBeginGroup;
    public ItemModifyListItemWorkingItem WorkInProgressGroup;
    private LevelData blacksmithLevel;
    private int workbenchIndex; //g tableindex

    /// <summary>
    /// Bundles what a row needs, because OnSetItemData receives only an object.
    /// </summary>
    public class Data
    {
        public int WorkbenchIndex;
        public LevelData Blacksmith;
        public UiWinItemModifyOption MainWindow;

        public Data(LevelData blacksmith, int workbenchIndex, UiWinItemModifyOption mainWindow)
        {
            Blacksmith = blacksmith;
            this.WorkbenchIndex = workbenchIndex;
            this.MainWindow = mainWindow;
        }
    }

    public void Init(LevelData blacksmith, int workbenchIndex, UiWinItemModifyOption mainWindow)
    {
        this.workbenchIndex = workbenchIndex;
        this.blacksmithLevel = blacksmith;


        this.SetTitleName(); //g 아이템 옵션 수정 X 작업대

        //g 아이템 수정 작업대 비었을때, 있을때 구분
        this.WorkBeginGroup.gameObject.SetActive(true);
        this.WorkBeginGroup.Init(workbenchIndex, mainWindow);

        this.WorkInProgressGroup.gameObject.SetActive(false);
    }

    public void InitWokingItem(LevelData blacksmith, int workbenchIndex, BlacksmithLabor work, UiWinItemModifyOption mainWindow)
    {
        this.workbenchIndex = workbenchIndex;
        this.blacksmithLevel = blacksmith;

        this.SetTitleName(); //g 아이템 옵션 수정 X 작업대

        this.WorkBeginGroup.gameObject.SetActive(false);
        this.WorkInProgressGroup.gameObject.SetActive(true);
        this.WorkInProgressGroup.InitWokingInfo(work, mainWindow);
    }

    private void SetTitleName()
    {
        // The shown bench number is the index plus one. Index 0 with formatted title T gives "T
        // 1".
        this.WorkTableTitleLabel.text = string.Format(ConstString.UI_Blacksmith_ItemModify_ModifyTableTitle, this.blacksmithLevel.Level) + " " + (this.workbenchIndex + 1).ToString();
    }

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        // An object that is not Data is logged, and the row keeps whatever it showed before.
        Data data = obj as Data;

        if (data == null)
        {
            DebugLath.LogError("Failed to convert to CookListItemHolder.Data");
            return;
        }

        BlacksmithLabor labor = GameInstance.Instance.BlacksmithWorkbenchManager.GetWork(data.WorkbenchIndex);

        // No work registered on the bench means it is free, so the start group is shown.
        if (labor == null)
        {
            this.Init(data.Blacksmith, data.WorkbenchIndex, data.MainWindow);
            return;
        }

        this.InitWokingItem(data.Blacksmith, data.WorkbenchIndex, labor, data.MainWindow);
    }
}
