/*
 * Builds the training tab's list with one row per trainee slot that the room's current level
 * allows. Initialize rebuilds all rows, Refresh re-runs Init on the rows that already exist, and
 * ClearList empties the list.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class UiWinTrainingRoomTrainingTab : MonoBehaviour
{
    public AdvenceListContent TrainingList;

    public void Initialize()
    {
        var tr = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.TrainingRoom);
        var trSpec = GameInstance.Instance.TrainingRoomSpecManager.GetSpec(tr.Level);
        // The row count follows the room level, e.g. a MaxTraineeCount of 3 gives rows for slot
        // indices 0, 1 and 2.
        int spotCount = trSpec.MaxTraineeCount;

        var list = new List<object>();
        for (int i = 0; i < spotCount; ++i)
		{
            list.Add(new UiHeroTrainingListItem.Data
            {
                ParentWindow = this,
                ScareCrowIndex = i
            });
        }

        TrainingList.SetData(list);
    }

    public void Refresh()
    {
        // Re-reads each row's training record without rebuilding the list; any item that is not a
        // training row is passed over.
        TrainingList.ForEachListItem((baseItem) =>
        {
            var item = baseItem as UiHeroTrainingListItem;
            if (item != null)
            {
                item.Init();
                return true;
            }

            return false;
        });
    }

    public void ClearList()
    {
        TrainingList.SetData(null);
    }
}
