using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This manages 2D levels' auto door
///
/// A user can enable/disable auto-door. In other words,
/// a user can see the door by enable/disable them.
///
/// When a user sets enable, the door can do its own state by
/// request of the heroes.
/// 
/// </summary>
public class LevelActorAutoDoorManager : MonoBehaviour
{
    public LevelActor OwnerActor;
    public GameObject InitPositionObject;
    public GameObject MainPositionObject;
    public LevelActorAnimation DoorAnimation;
    
    private bool isDisabled = false;

    /// <summary>
    /// Holds the same heroes as UsingDoorTimeOfEachActors. Each pair keeps the timeByFrame value
    /// from the hero's first request, and later requests from the same hero do not change it.
    /// </summary>
    private List<HeroActor> UsingDoorActors = new List<HeroActor>();
    /// <summary>
    ///time of each hero using door.
    ///if same hero comes, update time belong to that.
    ///Using removing door controlling with value seperating time.
    /// </summary>
    private List<KeyValuePair<HeroActor, float>> UsingDoorTimeOfEachActors = new List<KeyValuePair<HeroActor, float>>();
    /// <summary>
    /// Time by sum of time by frame.
    /// Device like temporal variable.
    /// </summary>
    private const float doorCheckTimeMax = 2f;
    /// <summary>
    /// Limits the checks to once every 2 s. timeByFrame counts total seconds of Update calls.
    /// </summary>
    private float elapsedDoorCheckTime = 0f;
    private float timeByFrame = 0f;

    public void Enable()
    {
        isDisabled = false;
        DoorAnimation.State = LevelActorAnimation.OpenState.Ready;
    }

    /// <summary>
    /// The close is requested before the manager is marked disabled. Forcing Ready lets the next
    /// OpenDoor start a new cycle.
    /// </summary>
    public void Disable()
    {
        CloseDoor();

        isDisabled = true;
        DoorAnimation.State = LevelActorAnimation.OpenState.Ready;
    }

    public void TemporarilyOpenDoor()
    {
        OpenDoor();
    }

    public void TemporarilyCloseDoor()
    {
        CloseDoor();
    }

    /// <summary>
    /// Requests on a locked level or a disabled manager are dropped, and the hero is not
    /// registered.
    /// </summary>
    public void RequestOpenDoor(HeroActor user)
    {
        // Do not open the door when the level is locked
        if(OwnerActor.IsLevelLocked || isDisabled)
        {
            return;
        }

        // Only the first registered user opens the door.
        if (UsingDoorActors.Count == 0)
        {
            OpenDoor();
        }

        if (!UsingDoorActors.Contains(user))
        {
            UsingDoorActors.Add(user);
            UsingDoorTimeOfEachActors.Add(new KeyValuePair<HeroActor, float>(user, timeByFrame));
        }
    }

    private void Update()
    {
        //update frame
        timeByFrame += Time.deltaTime;
        elapsedDoorCheckTime += Time.deltaTime;
        //update with an interval value
        if(elapsedDoorCheckTime >= doorCheckTimeMax)
        {
            elapsedDoorCheckTime = 0f;
            //check [i]th time of every hero using door in elment
            for(int i = 0; i < UsingDoorTimeOfEachActors.Count; i++)
            {
                var UsingDoorTimePair = UsingDoorTimeOfEachActors[i];
                //if time pass 6 sec since the hero come for checking
                if(timeByFrame - UsingDoorTimePair.Value >= 6f)
                {
                    RequestCloseDoor(UsingDoorTimePair.Key);
                }
            }
        }
    }

    public void RequestCloseDoor(HeroActor user)
    {
        UsingDoorActors.Remove(user);

        //remove on matched element
        var findKeyValuePair = UsingDoorTimeOfEachActors.Find(x => x.Key == user);
        try
        {
            UsingDoorTimeOfEachActors.Remove(findKeyValuePair);
        }
        catch(Exception)
        {

        }

        // check door close by access Using door time
        if (UsingDoorActors.Count == 0)
        {
            // Close door regardless of DungeonsLevel & InnLevel
            // Because BridgeLevel has two auto doors and Going to BridgeLevel or HumterCornerLevel
            // must close a deactive auto door.
            // It's a workaround to close a deactive door [E:O#114868]

            CloseDoor();
        }
    }

    /// <summary>
    /// A new cycle starts only from Ready. While Terminating, the request makes the running
    /// coroutine reopen. Starting and Started are already open.
    /// </summary>
    private void OpenDoor()
    {
        switch (DoorAnimation.State)
        {
            case LevelActorAnimation.OpenState.Ready:
                DoorAnimation.Start();
                break;
            case LevelActorAnimation.OpenState.Starting:

                break;
            case LevelActorAnimation.OpenState.Started:

                break;
            case LevelActorAnimation.OpenState.Terminating:

                DoorAnimation.RequestCustomOpen = true;
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// The close request only takes effect on an animation created with custom termination; timed
    /// animations close on their own.
    /// </summary>
    private void CloseDoor()
    {
        switch (DoorAnimation.State)
        {
            case LevelActorAnimation.OpenState.Ready:

                break;
            case LevelActorAnimation.OpenState.Starting:

                DoorAnimation.RequestCustomClose = true;
                break;
            case LevelActorAnimation.OpenState.Started:

                DoorAnimation.RequestCustomClose = true;
                break;
            case LevelActorAnimation.OpenState.Terminating:

                break;
            default:

                break;
        }
    }
}
