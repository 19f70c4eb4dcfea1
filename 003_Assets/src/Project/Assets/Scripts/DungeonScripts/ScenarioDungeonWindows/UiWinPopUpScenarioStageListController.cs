/*
 * Builds the rows of the scenario stage popup. Each spec becomes one Data row. It is locked when
 * the clear-info manager says the stage is not opened, and checked when its UniqueName equals the
 * target's. Every row shares the same selection callback. The rows go to AdvenceListContent, and
 * HasContents records whether at least one row was added.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using gartaVel.Engine.Log;

public class UiWinPopUpScenarioStageListController : MonoBehaviour {
    public AdvenceListContent ListContents;

    public bool HasContents { get; private set; }
    
    public void AddListContents( List<ScenarioDungeonStageSpec> specList, ScenarioDungeonStageSpec targetSpec ,Action<ScenarioDungeonStageSpec> action) {
        var Contents = new List<object>();
        // Reset on every call, so an empty specList leaves HasContents false and sends the view an
        // empty list.
        HasContents = false;

        for ( int i = 0; i < specList.Count; i++ ) {

            UiWinPopUpScenarioStageListItem.Data data = new UiWinPopUpScenarioStageListItem.Data();
            data.StageSpec = specList[i];
            data.IsLocked = !GameInstance.Instance.StageClearInfoManager.IsOpened( specList[i] );
            // Stages are matched by UniqueName, not by reference, so a different instance of the
            // same stage still counts as checked.
            data.IsChecked = ( data.StageSpec.UniqueName == targetSpec.UniqueName );
            data.Action = action;
            
            Contents.Add( data );
            HasContents = true;
        }
        ListContents.SetData( Contents );
    }

    /// <summary>
    /// Clears only the view. HasContents keeps its last value.
    /// </summary>
    public void Clear() {
        ListContents.SetData( null );
    }
    
    int Compare( int x, int y ) {        
        return x.CompareTo(y);        
    }
}
