/*
 * Runs a hero's restaurant labor as a state machine that advances once per tick. The hero carries
 * a box from a door's main point back to its init point and on to the actor's line, puts it down
 * and waits. It then walks out to the main point again and either fetches another box or is handed
 * back to the cook party. OnStateStart chooses the door pair from the hero's working door index,
 * and DoTickNormal routes each tick to one Do* step, which issues a move and changes CurrentState
 * on arrival.
 */
using gartaVel.Engine;
using UnityEngine;

public class ActionProcDoRestaurantLabor : ActionProcBase
{
    private enum State
    {
        SearchDoorToOut = 0,
        MovingToDoorInit = 1, //첫번째 문 도착
        MovingToDoorMain = 2, //두번째 문도착
        HoldBox = 3, //상자 들기
        MovingBackToDoorInit = 4, //입구까지 운반
        MovingBackToLine = 5, //레인까지 운반
        DropBox = 6, //상자 내려놓음
        TerminateWork = 7 //노동하기 끝냄
    }

    private State CurrentState = State.HoldBox;
    private PathFinderTicket pathFinderTicket;

    /// <summary>
    /// Stays -1 until OnStateStart sets it; it serves as the shared index into EventInits,
    /// EventMains and DoorManagers.
    /// </summary>
    private int doorIndex = -1;
    private GameObject targetDoor;
    private LevelFeatureDoor doorFeature;

    private string workAniName;

    /// <summary>
    /// Is 0 when no drop is underway; DoDropingBox sets it to 30 and counts it down.
    /// </summary>
    private int waitTickCount;

    /// <summary>
    /// Starting at HoldBox means the first leg carries a box back from the door. Without a door
    /// feature the machine starts in SearchDoorToOut, which fails on its first tick.
    /// </summary>
    internal override void OnStateStart(TacticsContext context)
    {
        context.OwnerActor.TavernHeadEvent.NotificationEffectManager.Create(NotificationEffectType.LaborRestaurant);
        doorFeature = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureDoor>(Inn.Network.API.Definitions.Types.LevelFeatureType.EventStatic);
        workAniName = ClientConstants.CharacterAnimationNames[49];
        doorIndex = context.OwnerActor.HeroData.WorkingDungeonPartyInfo.WorkingDoorIndex;
        targetDoor = doorFeature != null ? doorFeature.EventInits[doorIndex] : null;
        CurrentState = doorFeature != null ? State.HoldBox : State.SearchDoorToOut;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        var actor = context.OwnerActor;

        // A hero who is no longer working keeps going only in MovingToDoorMain, HoldBox and
        // MovingBackToDoorInit, the leg from the main point back to the init point. In any other
        // state the hero stands, the prop is removed and the action ends with Success.
        if (!actor.HeroData.WorkingDungeonPartyInfo.IsWorking)
        {
            switch (CurrentState)
            {
                case State.MovingToDoorMain:
                case State.HoldBox:
                case State.MovingBackToDoorInit:
                    break;
                default:
                    actor.ChangeState(HeroActorStateType.Stand);
                    actor.DestroyHoldingProp();
                    return TacticsActionProcessor.Return.Success;
            }
        }

        switch (CurrentState)
        {
            case State.SearchDoorToOut:
                return DoSearchingDoor(context);
            case State.MovingToDoorInit:
                DoMovingToDoorInit(context);
                break;
            case State.MovingToDoorMain:
                DoMovingToDoorMain(context);
                break;
            case State.HoldBox:
                DoHoldingBox(context);
                break;
            case State.MovingBackToDoorInit:
                return DoMovingBackToDoorInit(context);
            case State.MovingBackToLine:
                return DoMovingBackToLine(context);
            case State.DropBox:
                DoDropingBox(context);
                break;
            case State.TerminateWork:
                DoTerminateWork(context);
                CurrentState = State.HoldBox;
                return TacticsActionProcessor.Return.Success;
        }

        return TacticsActionProcessor.Return.Running;
    }

    private void DoTerminateWork(TacticsContext context)
    {
        // Starts the cook party's hero change as a coroutine on the actor controller, so it runs
        // over later frames after this action has returned Success.
        GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.PlayerData.AccountData.CookParty.ChangeHero(context.OwnerActor));
    }

    private TacticsActionProcessor.Return DoSearchingDoor(TacticsContext context)
    {
        if (doorFeature == null)
        {
            Log.LoggerLT.Log(
                "[ActionProcDoRestaurantLabor] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }

        // Requests a walking path to the init point; the ticket is kept for re-issues in the next
        // state.
        Vector3 toPosition = targetDoor.transform.position;
        pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(toPosition, pathFinderTicket);
        CurrentState = State.MovingToDoorInit;

        return TacticsActionProcessor.Return.Running;
    }

    private void DoMovingToDoorInit(TacticsContext context)
    {
        Vector3 toPosition = targetDoor.transform.position;
        // Unity's Vector3 equality allows only a tiny tolerance, so arrival means the mover has
        // stopped on the target.
        if (context.OwnerActor.Position == toPosition)
        {
            // At the init point the hero turns to the door's yaw, walks straight to the main point
            // and requests this door open.
            context.OwnerActor.moveControl.ImmediateRotate(targetDoor.transform.eulerAngles.y);
            targetDoor = doorFeature.EventMains[doorIndex];
            toPosition = targetDoor.transform.position;
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(toPosition);
            doorFeature.DoorManagers[doorIndex].RequestOpenDoor(context.OwnerActor);
            CurrentState = State.MovingToDoorMain;
        }
        else if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != toPosition)
        {
            // The walk is re-requested each tick while a ticket is held or while the final
            // destination differs from the init point.
            pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(toPosition, pathFinderTicket);
        }
    }

    private void DoMovingToDoorMain(TacticsContext context)
    {
        Vector3 toPosition = targetDoor.transform.position;
        if (context.OwnerActor.Position == toPosition)
        {
            // A speed above 1.0 always means another box. Otherwise a random value of 0.5 or less
            // ends work, so about half of slow arrivals stop here.
            if (context.OwnerActor.CurrentActorSpeed > 1.0f)
            {
                CurrentState = State.HoldBox;
            }
            else
            {
                if (GameInstance.Instance.RandomGenerator.NextDouble() <= 0.5)
                {
                    CurrentState = State.TerminateWork;
                }
                else
                {
                    CurrentState = State.HoldBox;
                }
            }
        }
        else if (context.OwnerActor.moveControl.GetFinalDestinationPosition() != toPosition)
        {
            // Re-aims directly only when the destination no longer matches the main point.
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(toPosition);
        }
    }

    private void DoHoldingBox(TacticsContext context)
    {
        var actor = context.OwnerActor;
        // Creates the restaurant box prop and sends the hero straight back to the init point.
        actor.CreateRestaurantBoxProp();
        targetDoor = doorFeature.EventInits[doorIndex];
        var targetPosition = targetDoor.transform.position;
        actor.moveControl.SetWorkDirectTargetPosition(targetPosition, false);
        CurrentState = State.MovingBackToDoorInit;
    }

    private TacticsActionProcessor.Return DoMovingBackToDoorInit(TacticsContext context)
    {
        Vector3 toPosition = targetDoor.transform.position;
        if (context.OwnerActor.Position == toPosition)
        {
            // Returns Failure here if the actor has no line to return to.
            GameObject line = context.OwnerActor.Line;
            if (line == null)
            {
                Log.LoggerLT.Log("[ActionProcDoRestaurantLabor] Failed to find line.");
                return TacticsActionProcessor.Return.Failure;
            }

            toPosition = line.transform.position;
            pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(toPosition, pathFinderTicket);
            // The door closes once the hero is back at the init point, after the path to the line
            // is requested.
            doorFeature.DoorManagers[doorIndex].RequestCloseDoor(context.OwnerActor);
            CurrentState = State.MovingBackToLine;
        }
        else
        {
            if (pathFinderTicket != null || context.OwnerActor.moveControl.GetFinalDestinationPosition() != toPosition)
            {
                pathFinderTicket = context.OwnerActor.moveControl.SetWorkTargetPosition(toPosition, pathFinderTicket);
            }
        }

        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoMovingBackToLine(TacticsContext context)
    {
        var actor = context.OwnerActor;
        GameObject line = actor.Line;
        if (line == null)
        {
            Log.LoggerLT.Log("[ActionProcDoRestaurantLabor] Failed to find line.");
            return TacticsActionProcessor.Return.Failure;
        }

        var lineTransform = line.transform;
        var toPosition = lineTransform.position;
        if (actor.Position == toPosition)
        {
            actor.moveControl.ImmediateRotate(lineTransform.eulerAngles.y);
            CurrentState = State.DropBox;
        }
        else
        {
            // Re-issues the path only while a ticket is held; a changed destination alone does not
            // trigger it.
            if (pathFinderTicket != null)
            {
                pathFinderTicket = actor.moveControl.SetWorkTargetPosition(toPosition, pathFinderTicket);
            }
        }

        return TacticsActionProcessor.Return.Running;
    }

    private void DoDropingBox(TacticsContext context)
    {
        // Tick 1 removes the box and sets the counter to 30. Ticks 2 to 31 count down, and tick 31
        // turns the hero back toward the door.
        if (waitTickCount == 0)
        {
            context.OwnerActor.DestroyHoldingProp();
            waitTickCount = 30;
        }
        else
        {
            waitTickCount--;
            if (waitTickCount == 0)
                CurrentState = State.SearchDoorToOut;
        }
    }

    /// <summary>
    /// Before the main point, escape ends the action. From the main point until the hero is back at
    /// the init point, the carry keeps running through DoTickNormal with the interrupt still set.
    /// In MovingBackToLine and DropBox the prop is removed first. Giving up clears the interrupt
    /// and returns Failure, with no door close requested here. TerminateWork matches no case and
    /// gives up too.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        switch (CurrentState)
        {
            case State.SearchDoorToOut:
            case State.MovingToDoorInit:
                break;
            case State.MovingToDoorMain:
            case State.HoldBox:
            case State.MovingBackToDoorInit:
                return DoTickNormal(context);
            case State.MovingBackToLine:
            case State.DropBox:
                context.OwnerActor.DestroyHoldingProp();
                break;
        }

        context.ClearInterrupt();

        return TacticsActionProcessor.Return.Failure;
    }


}
