/*
 * Window listing every bed: Create pushes the prefab, runs Init and shows it. Init builds the
 * title from the inn management class name and the level actor name, then gives BedList one
 * UiBedItem.Data per bed state. Refresh calls Init on each UiBedItem row so the rows re-read bed
 * state themselves.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class UiWinBedroom : UiWindow
{
    public UILabel TitleLabel;
    public AdvenceListContent BedList;

    private LevelData targetLevel;

    public static UiWinBedroom Create()
    {
        var ui = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/Bedroom/WinBedroom") as UiWinBedroom;
        ui.Init();
        ui.Show();

        return ui;
    }

    private void Init()
    {
        LevelType levelType = LevelType.Bedroom;
        targetLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(levelType);
        var innManagementSpec = GameInstance.Instance.InnManagementSpecManager.TryGet(targetLevel.Level, levelType);

        TitleLabel.text = GameInstance.Instance.InnManagementLang.FindByName(innManagementSpec.ClassNameId) + " "
                          + GameInstance.Instance.LevelActorNameLang.FindByName(targetLevel.Spec.UiId);

        var bedStates = GameInstance.Instance.BedManager.GetBedStates();

        var listData = new List<object>();

        // Each entry holds only the bed's index, so the rows look up live state themselves instead
        // of holding copies.
        for (int i = 0; i < bedStates.Count; i++)
        {
            var data = new UiBedItem.Data();

            data.BedIndex = i;

            listData.Add(data);
        }

        BedList.SetData(listData);
    }

    public override void Refresh()
    {
        BedList.ForEachListItem(baseItem =>
        {
            var item = baseItem as UiBedItem;

            if (item != null)
            {
                item.Init();
                return true;
            }
            return false;
        });
    }

    public void OnMoreInfoButtonClicked()
    {
        UiWinMoreInfo.Create(targetLevel);
    }
}
