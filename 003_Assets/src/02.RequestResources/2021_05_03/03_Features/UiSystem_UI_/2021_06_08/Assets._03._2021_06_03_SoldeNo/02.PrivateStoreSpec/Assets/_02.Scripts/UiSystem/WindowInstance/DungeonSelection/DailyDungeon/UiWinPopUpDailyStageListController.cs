/*
 * Fills a list control with daily dungeon stage entries. Each entry shares the same selection
 * callback, and the one whose UniqueName equals the target spec's is marked checked. Clear passes
 * null to the list.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;
using UnityEngine;
using System.Linq;

public class UiWinPopUpDailyStageListController : MonoBehaviour
{
    public AdvenceListContent ListContents;

    public void AddListContents(List<WeeklyDungeonStageSpec> stageList, WeeklyDungeonStageSpec targetSpec, System.Action<WeeklyDungeonStageSpec> action)
    {
        List<object> items = new List<object>();

        for (int i = 0; i < stageList.Count; i++)
        {
            UiWinPopUpDailyStageListItem.Data d = new UiWinPopUpDailyStageListItem.Data();
            d.StageSpec = stageList[i];
            d.IsChecked = d.StageSpec.UniqueName == targetSpec.UniqueName;
            d.Action = action;

            items.Add(d);
        }

        ListContents.SetData(items);
    }

    public void Clear()
    {
        ListContents.SetData(null);
    }
}
