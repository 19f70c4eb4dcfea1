/*
 * Builds the weekly mission list. For each quest id in MissionManager.WeeklyMissionList it makes a
 * row Data holding the spec, the cleared flag and the current value, sorts the rows with
 * UiWinMissionItem.SortComparer and passes them to the list content. Each row gets Refresh as its
 * RefreshAction, so a claim rebuilds the list, and Refresh then asks the owner window to update
 * its tab icons.
 */
using Inn.Network.API.Definitions.Spec;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UiWinWeeklyMissionController : MonoBehaviour
{
    public AdvenceListContent WeeklyMissionListContents;
    public UILabel SubTitleLabel;
    public UILabel ProgressLabel;
  
    public UiWinQuest OwnerWindow;

    /// <summary>
    /// Recomputed on every build: true when any row is unclaimed but has reached ClearValue;
    /// UiWinQuest reads it for the tab badge.
    /// </summary>
    public bool HasNew { get; private set; }

    public void CreateListContents()
    {
        int clearedCount = 0;

        SubTitleLabel.text = ConstString.UI_QuestProgress;

        MissionManager missionManager = GameInstance.Instance.PlayerData.MissionManager;
        QuestSpecManager specManager = GameInstance.Instance.QuestSpecManager;

        List<int> missions = missionManager.WeeklyMissionList;

        HasNew = false;

        List<UiWinMissionItem.Data> itemData = new List<UiWinMissionItem.Data>();

        for (int i = 0, count = missions.Count; i < count; ++i)
        {
            QuestSpec spec = specManager.GetSpecById(missions[i]);
            UiWinMissionItem.Data data = new UiWinMissionItem.Data();
            data.RefreshAction = this.Refresh;
            data.AlreadyCleared = missionManager.IsCleared(spec);
            data.CurrentValue = missionManager.GetCurrentValue(spec);
            data.Spec = spec;

            itemData.Add(data);

            if (!HasNew && 
                !data.AlreadyCleared &&
                data.CurrentValue >= data.Spec.ClearValue)
            {
                HasNew = true;
            }

            if (data.AlreadyCleared)
                clearedCount++;
        }
        
        // SetData takes a List<object>, so the sorted Data records are copied into one.
        itemData.Sort(UiWinMissionItem.SortComparer);
        List<object> itemArg = new List<object>();
        for (int i = 0; i < itemData.Count; i++)
        {
            itemArg.Add(itemData[i]);
        }
        
        WeeklyMissionListContents.SetData(itemArg);

        // Shows claimed rows over the total, e.g. 3 claimed of 8 weekly missions gives 3/8.
        ProgressLabel.text = string.Format("{0}/{1}", clearedCount, itemArg.Count);
    }

    public void Refresh()
    {
        CreateListContents();
        OwnerWindow.SetNewRewardIconsOnTab();
    }
}
