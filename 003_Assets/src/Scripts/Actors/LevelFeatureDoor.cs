using System.Collections.Generic;

/// <summary>
/// The doors of a level: an actor goes to the init point in front of a door, then through the
/// door to its main point. Each door opens and closes on the request of the actors using it.
/// </summary>
public class LevelFeatureDoor : LevelFeatureBasicTwoState
{
    public List<LevelActorAutoDoorManager> DoorManagers = new List<LevelActorAutoDoorManager>();

    protected override void Awake()
    {
        base.Awake();

        // a door without its manager gets one on its main point
        LevelActor owner = GetComponentInParent<LevelActor>();
        for (int i = DoorManagers.Count; i < EventMains.Count; ++i)
        {
            LevelActorAutoDoorManager manager = EventMains[i].AddComponent<LevelActorAutoDoorManager>();
            manager.OwnerActor = owner;
            manager.InitPositionObject = EventInits.Count > i ? EventInits[i] : null;
            manager.MainPositionObject = EventMains[i];
            DoorManagers.Add(manager);
        }
    }
}
