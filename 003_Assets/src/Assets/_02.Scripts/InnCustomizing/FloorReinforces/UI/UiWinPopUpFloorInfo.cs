/*
 * Shows a popup for one floor type with its name and current level, plus a list of every
 * management spec defined for that floor, ordered by class. Create pushes the prefab, runs Init
 * with the floor type, and then shows the window.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;

namespace Assets._02.Scripts.InnCustomizing.FloorReinforces.UI
{
    public class UiWinPopUpFloorInfo : UiWindow
    {
        public UILabel Title;
        public UILabel LevelNameLabel;
        public AdvenceListContent FloorLevelAndFunctionDescList;

        public static UiWinPopUpFloorInfo Create(LevelType targetLevelType)
        {
            var window = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/InnManagement/WinPopUpFloorInfo") as UiWinPopUpFloorInfo;
            window.Init(targetLevelType);
            window.Show();
            return window;
        }

        void Init(LevelType targetLevelType)
        {
            var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(targetLevelType);
            Title.text = ConstString.UI_PopUp_NotificationTitle;
            // The format receives the floor's display name and the player's current level for that
            // floor.
            LevelNameLabel.text = string.Format(ConstString.UI_FloorReinforce_FloorNameLevelFormat,
                                                FloorReinforceListItem.GetLevelName(targetLevelType), levelData.Level);
            // Keeps only this floor's specs and sorts them ascending by Class. For example,
            // classes 3, 1, 2 are listed as 1, 2, 3.
            var specList = GameInstance.Instance.InnManagementSpecManager.GetSortedAll()
                                       .Where(x => x.FloorLevelType == targetLevelType).OrderBy(x => x.Class).ToList();
            FloorLevelAndFunctionDescList.SetData(specList.Cast<object>().ToList());
        }
    }
}
