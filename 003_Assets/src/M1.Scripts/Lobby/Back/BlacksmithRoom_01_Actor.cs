/*
 * Sets up the blacksmith room. On start it binds its two doors' open clips, loads reservation line
 * data and builds the anvil control. It also records when its assets have loaded.
 * WaitForEventTextureLoading is a coroutine that yields one frame at a time until the assets have
 * loaded and the anvil control exists.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections;
using UnityEngine;

public class BlacksmithRoom_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;
    bool isAssetLoaded = false;

    public BlacksmithAnvilControl AnvilControl { get; private set; }

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return "BlacksmithRoom_01_Title_Idle_01"; }
    }

    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "BlacksmithRoom_01_DoorL_OpenStart_01", "BlacksmithRoom_01_DoorL_OpenEnd_01");
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "BlacksmithRoom_01_DoorR_OpenStart_01", "BlacksmithRoom_01_DoorR_OpenEnd_01");
        LoadReservationLineData();

        AnvilControl = new BlacksmithAnvilControl(this);
    }

    public override void OnAssetLoaded()
    {
        base.OnAssetLoaded();
        isAssetLoaded = true;
    }

    /// <summary>
    /// The event's textures (the anvil's) come with the room's assets.
    /// </summary>
    public IEnumerator WaitForEventTextureLoading()
    {
        while (!isAssetLoaded || AnvilControl == null)
        {
            yield return null;
        }
    }

    public override void OnFlagClicked()
    {
        // Unlike the bedroom, a flag tap here only swings the flag and opens no window.
        SwingLevelFlagImmediately();
    }
}
