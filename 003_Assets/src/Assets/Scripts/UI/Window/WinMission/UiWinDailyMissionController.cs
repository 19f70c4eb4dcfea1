/*
 * Builds the daily mission list from MissionManager.DailyMissionList, turning each id into a
 * UiWinMissionItem.Data whose RefreshAction points back to Refresh. While building it sets HasNew
 * and counts claimed missions for the progress label, then sorts with
 * UiWinMissionItem.SortComparer. Refresh rebuilds and then asks the owning UiWinQuest to update
 * its tab badges.
 */
using System;
using System.Collections.Generic;

using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

using UnityEngine;

public class UiWinDailyMissionController : MonoBehaviour
{
    public AdvenceListContent DailyMissionListContents;
    public UILabel SubTitleLabel;

    public UILabel ProgressLabel;
    public UiWinQuest OwnerWindow;

    /// <summary>
    /// True when at least one unclaimed daily mission has reached its ClearValue; recomputed on
    /// each build.
    /// </summary>
    public bool HasNew { get; private set; }

    public void CreateListContents()
    {
        try
        {
            int clearedCount = 0;
            this.SubTitleLabel.text = ConstString.UI_QuestProgress;
            MissionManager missionManager = GameInstance.Instance.PlayerData.MissionManager;
            QuestSpecManager questSpecManager = GameInstance.Instance.QuestSpecManager;
            List<int> dailyMissionList = missionManager.DailyMissionList;
            this.HasNew = false;
            List<UiWinMissionItem.Data> list = new List<UiWinMissionItem.Data>();
            for (int i = 0, count = dailyMissionList.Count; i < count; i++)
            {
                QuestSpec spec = questSpecManager.GetSpecById(dailyMissionList[i]);
                UiWinMissionItem.Data item = new UiWinMissionItem.Data();
                // Each item gets this controller's Refresh, so claiming one mission can rebuild
                // the whole list.
                item.RefreshAction = new Action(this.Refresh);
                item.AlreadyCleared = missionManager.IsCleared(spec);
                item.CurrentValue = missionManager.GetCurrentValue(spec);
                item.Spec = spec;
                list.Add(item);

                if (!this.HasNew && !item.AlreadyCleared && item.CurrentValue >= item.Spec.ClearValue)
                {
                    this.HasNew = true;
                }

                if (item.AlreadyCleared)
                {
                    clearedCount++;
                }
            }

            list.Sort(UiWinMissionItem.SortComparer);
            // The typed list is copied into a List<object> because SetData takes untyped items.
            List<object> itemList = new List<object>();
            for (int i = 0; i < list.Count; i++)
            {
                itemList.Add(list[i]);
            }

            // Unity's overloaded null check also catches destroyed objects, so the list view is
            // only updated while this component and the list view still exist.
            if (this != null && base.gameObject != null && DailyMissionListContents != null && DailyMissionListContents.gameObject != null)
            {
                this.DailyMissionListContents.SetData(itemList);
            }

            // Shows claimed over total daily missions, e.g. 3 claimed of 5 gives "3/5".
            this.ProgressLabel.text = string.Format("{0}/{1}", clearedCount, itemList.Count);
        }
        catch (NullReferenceException)
        {
        }
    }

    public void Refresh()
    {
        this.CreateListContents();
        OwnerWindow.SetNewRewardIconsOnTab();
    }
}
