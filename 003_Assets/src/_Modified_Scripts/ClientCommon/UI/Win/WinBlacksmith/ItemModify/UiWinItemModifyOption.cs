/*
 * Fills the blacksmith option modification list with one entry per workbench, up to the manager's
 * maximum count. Each entry gets the player's blacksmith level data, its workbench index and this
 * window. Init clears the list before rebuilding it.
 */
using System.Collections.Generic;
using UnityEngine;


public class UiWinItemModifyOption : MonoBehaviour
{
    public AdvenceListContent ListContent;    

    public void Init()
    {
        ClearList();
        UpdateList();
    }

    void UpdateList()
    {
        var workbenchCount = GameInstance.Instance.BlacksmithWorkbenchManager.WorkBenchMaxCount;
        var workData = new List<object>();
        var levelData = GameInstance.Instance.PlayerData.LevelManager.FindLevel(Inn.Network.API.Definitions.Types.LevelType.Blacksmith);
        for(int i = 0; i < workbenchCount; ++i)
        {
            var item = new ItemModifyListItem.Data(levelData, i, this);
            workData.Add(item);
        }
        ListContent.SetData(workData);
    }

    public void ClearList()
    {
        ListContent.SetData(null);
    }
}
