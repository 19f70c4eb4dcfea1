/*
 * Looks up each cleared advent stage name in the stage spec, keeps the highest StageIndex (0 when
 * none are cleared) and passes it to StageClearInfoManager as an advent stage.
 */
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class AdventStageDataManager
{
    public void LoadFromServer(AccountInfo info)
    {
        var stages = info.ClearedAdventDungeonStageNames;
        var maxNo = 0;
        foreach (var stageName in stages)
        {
            var stageNo = GameInstance.Instance.AdventDungeonStageSpec.FindByName(stageName).StageIndex;
            if (maxNo < stageNo)
            {
                maxNo = stageNo;
            }
        }

        // The stage after the last cleared opens (the first for a new player).
        GameInstance.Instance.StageClearInfoManager.OpenNewStage(new StageSpec { Type = StageType.Advent, StageIndex = maxNo });
    }
}
