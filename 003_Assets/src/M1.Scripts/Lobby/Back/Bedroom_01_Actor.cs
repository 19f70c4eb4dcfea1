/*
 * Sets up a bedroom level when it starts. It binds start and end open clips to its first two door
 * managers, loads reservation line data, finds its left and right bed features, and registers the
 * room with the game's bed manager. Tapping its flag swings the flag and opens the bedroom window.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class Bedroom_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;
    public LevelFeatureSleepL BedL;
    public LevelFeatureSleepR BedR;

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return "Bedroom_01_Title_Idle_01"; }
    }

    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        // Managers 0 and 1 get the left and right door clips, so the door feature needs at least
        // two managers.
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "Bedroom_01_DoorL_OpenStart_01", "Bedroom_01_DoorL_OpenEnd_01");
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "Bedroom_01_DoorR_OpenStart_01", "Bedroom_01_DoorR_OpenEnd_01");
        LoadReservationLineData();

        BedL = GetFeature<LevelFeatureSleepL>(LevelFeatureType.SleepL);
        BedR = GetFeature<LevelFeatureSleepR>(LevelFeatureType.SleepR);

        GameInstance.Instance.BedManager.AddBeds(this);
    }

    public override void OnFlagClicked()
    {
        SwingLevelFlagImmediately();
        UiWinBedroom.Create();
    }
}
