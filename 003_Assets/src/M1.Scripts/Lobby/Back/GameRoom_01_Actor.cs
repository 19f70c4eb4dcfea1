/*
 * Lobby actor for a game room. On start it gives the left and right door managers their open-start
 * and open-end clips, loads reservation line data, takes the sit feature and registers itself with
 * the game room manager. A flag click only swings the flag.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class GameRoom_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;
    public LevelFeatureSit Sit;

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return "GameRoom_01_Title_Idle_01"; }
    }

    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        // The door feature must hold at least two managers. Index 0 gets the left-door clips and
        // index 1 gets the right-door clips.
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "GameRoom_01_DoorL_OpenStart_01", "GameRoom_01_DoorL_OpenEnd_01");
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "GameRoom_01_DoorR_OpenStart_01", "GameRoom_01_DoorR_OpenEnd_01");
        LoadReservationLineData();

        Sit = GetFeature<LevelFeatureSit>(LevelFeatureType.Furniture_Sit);

        GameInstance.Instance.GameRoomManager.AddSit(this);
    }

    public override void OnFlagClicked()
    {
        SwingLevelFlagImmediately();
    }
}
