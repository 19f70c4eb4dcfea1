using Inn.Network.API.Definitions.Types;

// The alchemy room's level model (Shop_01): its doors open by their clips, as the other rooms' doors.
public class Shop_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return string.Empty; }
    }

    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "Shop_01_DoorL_OpenStart_01", "Shop_01_DoorL_OpenEnd_01");
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "Shop_01_DoorR_OpenStart_01", "Shop_01_DoorR_OpenEnd_01");
    }
}
