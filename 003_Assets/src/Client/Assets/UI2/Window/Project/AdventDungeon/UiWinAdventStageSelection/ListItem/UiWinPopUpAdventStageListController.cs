/*
 * Builds the advent stage list from a list of stage specs. Stages that are not opened are skipped,
 * and each remaining spec is wrapped in a row Data entry before the whole list goes to the list
 * content. HasContents reports whether at least one stage was added.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using UnityEngine;

public class UiWinPopUpAdventStageListController : MonoBehaviour
{
    public AdvenceListContent ListContents;

    public bool HasContents { get; private set; }

    public void AddListContents(List<StageSpec> specList)
    {
        HasContents = false;
        var dataList = new List<object>();

        for (int i = 0; i < specList.Count; i++)
        {
            if (!GameInstance.Instance.StageClearInfoManager.IsOpened(specList[i]))
            {
                continue;
            }

            var data = new UiWinPopUpAdventStageListItem.Data();

            // The as cast leaves StageSpec null for any spec that is not an advent dungeon stage.
            data.StageSpec = specList[i] as AdventDungeonStageSpec;

            dataList.Add(data);
            HasContents = true;
        }

        this.ListContents.SetData(dataList);
    }

    /// <summary>
    /// Passes null to the list content in place of a data list.
    /// </summary>
    public void Clear()
    {
        this.ListContents.SetData(null);
    }
}
