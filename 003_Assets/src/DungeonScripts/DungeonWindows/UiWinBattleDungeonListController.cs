/*
 * Builds row data for the battle dungeon list. AddListContents creates one
 * UiWinBattleDungeonListItem.Data per stage, chosen by the stage type, lets the matching setting
 * procedure fill in the texts, attaches the spec and the owning window, and adds the row to a
 * pending list. Set hands that list to AdvenceListContent. Clear empties both the pending list and
 * the view.
 */
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System.Collections.Generic;
using UnityEngine;
using GuerrillaDungeonStageSpec = Inn.Network.API.Definitions.Spec.Battle.Stage.GuerrillaDungeonStageSpec;
using WeeklyDungeonStageSpec = Inn.Network.API.Definitions.Spec.Battle.Stage.WeeklyDungeonStageSpec;

public class UiWinBattleDungeonListController : MonoBehaviour {
    public AdvenceListContent ListContents;

    /// <summary>
    /// Rows pile up across AddListContents calls until Clear runs. Set passes this same list object
    /// to the view.
    /// </summary>
    private List<object> Contents = new List<object>();
    
    public void AddListContents( StageSpec stageSpec, UiWinBattleDungeonControl ownerWindow ) {
        UiWinBattleDungeonListItem.Data newData = null;
        switch ( stageSpec.Type ) {
            case Inn.Network.API.Definitions.Types.StageType.GuerrillaDungeon:
                newData = GetGuerrillaDungeonItemObject( stageSpec );
                break;
            case Inn.Network.API.Definitions.Types.StageType.WeeklyDungeon:
                newData = GetWeeklyDungeonItemObject( stageSpec );
                break;
        }
        // A stage type other than Guerrilla or Weekly yields no data, so the stage is skipped
        // without any message.
        if ( newData == null ) {
            return;
        }
        newData.StageSpec = stageSpec;
        newData.OwnerWindow = ownerWindow;
        Contents.Add(newData);
    }

    public void Set() {
        ListContents.SetData( Contents );
    }

    public void Clear() {
        Contents.Clear();
        ListContents.SetData( null );
    }

    UiWinBattleDungeonListItem.Data GetGuerrillaDungeonItemObject( StageSpec stageSpec ) {
        UiWinBattleDungeonListItem.Data data = new UiWinBattleDungeonListItem.Data();
        // The `as` cast gives null when the spec is not a GuerrillaDungeonStageSpec, and that null
        // goes straight to SetUITexts.
        GuerrillaDungeonListItemSettingProcedure.SetUITexts( data, stageSpec as GuerrillaDungeonStageSpec );
        return data;
    }

    UiWinBattleDungeonListItem.Data GetWeeklyDungeonItemObject( StageSpec stageSpec ) {
        UiWinBattleDungeonListItem.Data data = new UiWinBattleDungeonListItem.Data();
        // As with guerrilla rows, a spec of any other class reaches SetUITexts as null.
        WeeklyDungeonListItemSettingProcedure.SetUITexts( data, stageSpec as WeeklyDungeonStageSpec );
        return data;
    }
}
