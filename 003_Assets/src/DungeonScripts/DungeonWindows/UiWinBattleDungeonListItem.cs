/*
 * Draws one battle dungeon row. OnSetItemData accepts the row's Data, and UpdateFrom copies its
 * texts and starts a coroutine that loads the illustration. For guerrilla stages it also starts a
 * timer coroutine that reports the remaining time to SetTimerLabel. When less than a second is
 * left, SetTimerLabel asks the owner window to Reset, which rebuilds the whole list. The enter
 * button passes this row's spec to the owner's DungeonSelected.
 */
using System;
using UnityEngine;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

public class UiWinBattleDungeonListItem : BaseListItem {
    public UILabel DungeonName;
    public UITexture MainIllust;
    public UILabel DungeonDescription;
    public UILabel InfoLabel;
    public UILabel EnterButtonLabel;

    Data ConnectedData;

    /// <summary>
    /// Filled by the list controller. The texts come from the setting procedures, and OwnerWindow
    /// is the window that built the list.
    /// </summary>
    public class Data {
        public StageSpec StageSpec;          
        public string DungeonName;
        public string MainIllustName;
        public string DungeonDescription;
        public string InfoLabel;
        public string EnterButtonLabel;
        
        public UiWinBattleDungeonControl OwnerWindow;
    }

    public override void OnSetItemData( int index, object obj ) {
        base.OnSetItemData( index, obj );

        ConnectedData = obj as Data;
        // An object that is not Data is logged, and the row's widgets keep their previous values.
        if ( ConnectedData == null ) {
            DebugLath.LogError( "Failed to convert to UiWinBattleDungeonList.Data" );
            return;
        }

        UpdateFrom();
    }

    void UpdateFrom() {
        DungeonName.text = ConnectedData.DungeonName;
        StartCoroutine( GameInstance.Instance.TextureResourceManager.SetTextureCoroutine( MainIllust, ConnectedData.MainIllustName ) );
        DungeonDescription.text = ConnectedData.DungeonDescription;
        InfoLabel.text = ConnectedData.InfoLabel;
        EnterButtonLabel.text = ConnectedData.EnterButtonLabel;

        // Only guerrilla stages get a countdown, and the timer overwrites InfoLabel with the
        // remaining-time text.
        if ( ConnectedData.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.GuerrillaDungeon ) {
            StartCoroutine(
                    GuerrillaDungeonTimerProcedure.SetRemainTimeInfoLableTimer( SetTimerLabel, 
                                                                                ConnectedData.StageSpec as GuerrillaDungeonStageSpec ) );
        }
    }

    void SetTimerLabel( TimeSpan remainTime ) {
        InfoLabel.text = GuerrillaDungeonListItemSettingProcedure.GetRemainTimeInfoString( remainTime );

        // For example, 0.4 seconds left gives TotalSeconds 0.4, which is below 1, so the owner
        // rebuilds the list. At exactly 1.0 seconds it does not.
        if ( remainTime.TotalSeconds < 1 ) {
            ConnectedData.OwnerWindow.Reset();
        }
    }

    public void OnClickedEnterButton() {
        ConnectedData.OwnerWindow.DungeonSelected( ConnectedData.StageSpec );
    }
}
