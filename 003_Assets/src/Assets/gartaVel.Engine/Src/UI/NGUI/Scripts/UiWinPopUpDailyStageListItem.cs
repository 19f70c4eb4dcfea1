/*
 * Renders one row of the daily stage list and forwards its stage spec to the window when clicked.
 * OnSetItemData stores the row's Data and draws it once. After that, Update redraws every frame by
 * comparing the row's own spec with the selection last pushed in through Refresh. Only one row,
 * the selected one, shows the check and selected background.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;

public class UiWinPopUpDailyStageListItem : BaseListItem
{
    public UILabel StageNameLabel;
    public UISprite CheckedSprite;
    public UISprite ActivatedBackgroundSprite;
    public UISprite SelectedBackgroundSprite;

    private bool isChecked = false;

    /// <summary>
    /// Set only by OnSetItemData; Init and OnClickedItem read it without a null check, so a row
    /// must receive valid Data before its first Update.
    /// </summary>
    private Data ConnectedData;
    
    private WeeklyDungeonStageSpec stageSpec;
    private WeeklyDungeonStageSpec currentStageSpec;

    public class Data
    {
        public WeeklyDungeonStageSpec StageSpec;
        public bool IsChecked;
        public Action<WeeklyDungeonStageSpec> Action;
    }

    override public void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);

        ConnectedData = obj as Data;

        if(ConnectedData == null)
        {
            DebugLath.LogError("Failed to convert to UiWinPopUpDailyStageListItem.Data");
            return;
        }

        Init(ConnectedData.IsChecked);
    }

    void Update()
    {
        // This is a reference comparison. A row counts as checked only when the window passed this
        // very spec object to Refresh.
        isChecked = (currentStageSpec == stageSpec);
        Init(isChecked);
    }

    void Init(bool check)
    {
        stageSpec = ConnectedData.StageSpec;
        isChecked = check;

        StageNameLabel.text = StageSpecNameProcedure.FindUiName(stageSpec);

        if (isChecked)
        {
            CheckedSprite.gameObject.SetActive(true);
            SelectedBackgroundSprite.gameObject.SetActive(true);
            ActivatedBackgroundSprite.gameObject.SetActive(false);
        }
        else
        {
            CheckedSprite.gameObject.SetActive(false);
            SelectedBackgroundSprite.gameObject.SetActive(false);
            ActivatedBackgroundSprite.gameObject.SetActive(true);
        }
    }

    public void OnClickedItem()
    {
        CheckedSprite.gameObject.SetActive(true);

        if (ConnectedData.Action != null)
        {
            ConnectedData.Action(stageSpec);
        }
    }

    public void Refresh(WeeklyDungeonStageSpec targetSpec)
    {
        currentStageSpec = targetSpec;
    }
}
