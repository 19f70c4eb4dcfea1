/*
 * Walks a spawned monster out of the inn. It runs along a path to one door's init point, then
 * straight to the other door's main point, opens that door and schedules its own removal.
 * DoTickNormal dispatches on CurrentState. doorIndex and targetDoor are rewritten mid-route, so
 * every door request after the first leg uses the switched index.
 */
using gartaVel.Engine;
using Inn.Core;
using UnityEngine;

public class ActionProcDoInnSpawnMonster : ActionProcBase
{
    private enum State
    {
        InitState = 0,
        MovingToDoorInit,
        MovingToDoor,
        Terminate,
        Death
    }

    private PathFinderTicket pathFinderTicket;
    private LevelData level;
    private LevelFeatureDoor doorFeature;

    private GameObject targetDoor;
    private int doorIndex;

    private State CurrentState;

    internal override void OnStateStart(TacticsContext context)
    {
        doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>(Inn.Network.API.Definitions.Types.LevelFeatureType.EventStatic);
        // The starting index selects the init point; after arrival it is replaced by (index + 1) %
        // 2.
        doorIndex = context.OwnerActor.DoorIndex;
        level = context.OwnerActor.ContainingLevel;
        CurrentState = State.InitState;
        targetDoor = doorFeature != null ? doorFeature.EventInits[doorIndex] : null;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        switch (CurrentState)
        {
            case State.InitState:
                return InitailizeSpawnMonster(context);
            case State.MovingToDoorInit:
                DoMovingToDoorInit(context);
                break;
            case State.MovingToDoor:
                DoMovingToDoorMain(context);
                break;
            case State.Terminate:
                DoTerminate(context);
                return TacticsActionProcessor.Return.Success;
            // Death ends the action with Success without touching any door.
            case State.Death:
                return TacticsActionProcessor.Return.Success;
        }

        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return InitailizeSpawnMonster(TacticsContext context)
    {
        if (doorFeature == null)
        {
            Log.LoggerLT.Log("[ActionProcDoInnSpawnMonster] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }

        // Requests a running path to the init point, keeping the ticket for re-issues.
        Vector3 toPosition = targetDoor.transform.position;
        pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(toPosition, pathFinderTicket);
        CurrentState = State.MovingToDoorInit;

        return TacticsActionProcessor.Return.Running;
    }

    private void DoMovingToDoorInit(TacticsContext context)
    {
        Vector3 toPosition = targetDoor.transform.position;
        if (context.OwnerActor.Position == toPosition)
        {
            // Switches to the other door: 0 becomes 1 and 1 becomes 0. A monster that starts at
            // door 0's init point therefore runs to door 1's main point and opens door 1.
            doorIndex = (doorIndex + 1) % 2;
            targetDoor = doorFeature.EventMains[doorIndex];
            toPosition = targetDoor.transform.position;
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(toPosition);
            doorFeature.DoorManagers[doorIndex].RequestOpenDoor(context.OwnerActor);
            CurrentState = State.MovingToDoor;
        }
        else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != toPosition)
        {
            // Re-issues the run each tick while a ticket is held or while the final destination
            // differs from the init point.
            pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(toPosition, pathFinderTicket);
        }
    }

    private void DoMovingToDoorMain(TacticsContext context)
    {
        Vector3 toPosition = targetDoor.transform.position;
        if (context.OwnerActor.Position == toPosition)
        {
            // The door is asked to open again on arrival, and Terminate runs on the next tick.
            doorFeature.DoorManagers[doorIndex].RequestOpenDoor(context.OwnerActor);
            CurrentState = State.Terminate;
        }
        else if (context.OwnerActor.moveControl.GetFinalDestinationPosition() != toPosition)
        {
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(toPosition);
        }
    }

    private void DoTerminate(TacticsContext context)
    {
        // Removal is handed to the tactics system as a preemptive tactic named DestroySelf. The
        // door that was used is then asked to close, and DoTickNormal returns Success.
        context.OwnerActor.Tactics.SetPreemptiveTactics("DestroySelf");
        doorFeature.DoorManagers[doorIndex].RequestCloseDoor(context.OwnerActor);
    }
}
