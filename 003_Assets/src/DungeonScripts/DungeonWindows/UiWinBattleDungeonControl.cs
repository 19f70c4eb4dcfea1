/*
 * Fills the battle dungeon window's list. Reset clears the list controller, adds every opened
 * guerrilla stage in the order the guerrilla data manager returns them, then adds today's weekly
 * stage, and finally pushes the collected rows to the view. Each row gets this window as its
 * owner, so a row can call Reset when its guerrilla timer runs out and can call DungeonSelected
 * from its enter button.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections.Generic;
using UnityEngine;
using GuerrillaDungeonStageSpec = Inn.Network.API.Definitions.Spec.Battle.Stage.GuerrillaDungeonStageSpec;
using WeeklyDungeonStageSpec = Inn.Network.API.Definitions.Spec.Battle.Stage.WeeklyDungeonStageSpec;

public class UiWinBattleDungeonControl : MonoBehaviour {
    public UiWinBattleDungeonListController DungeonListController;

    /// <summary>
    /// The order matters: Clear drops the old rows first, and Set runs last so the view receives
    /// the full list at once.
    /// </summary>
    public void Reset() {
        DungeonListController.Clear();

        AddGuerrillaStages();
        AddWeeklyDungeon();

        DungeonListController.Set();
    }

    void AddGuerrillaStages() {
        List<GuerrillaDungeonOpenInfo> openInfoList = GameInstance.Instance.GuerrillaDungeonDataManager.GetSortedOpenedStages();
        for ( int i = 0; i < openInfoList.Count; i++ ) {
            // Each open-info entry is matched to its stage spec by StageSpecName.
            var spec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName( openInfoList[i].StageSpecName );
            DungeonListController.AddListContents( spec, this );
        }
    }

    void AddWeeklyDungeon() {
        StageSpec weeklySpec = GetWeeklyStageSpecOfToday();
        DungeonListController.AddListContents( weeklySpec , this );
    }

    /// <summary>
    /// Only the first of the day's weekly specs is used.
    /// </summary>
    StageSpec GetWeeklyStageSpecOfToday() {
        List<WeeklyDungeonStageSpec> dungeonStageSpec = GameInstance.Instance.WeeklyDungeonDataManager.GetStageSpecsOfTheDay();
        if ( dungeonStageSpec.Count > 0 ) {
            return dungeonStageSpec[0];
        }
        else {
            // This throws out of Reset after the guerrilla rows are added but before Set, so the
            // view keeps whatever Clear left it with.
            throw new Exception( "No Weekly Dungeonspec for today!" );
        }
    }

    public void DungeonSelected( StageSpec stageSpec ) {
    }
}
