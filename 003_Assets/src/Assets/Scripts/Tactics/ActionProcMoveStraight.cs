/*
 * Moves the owner actor in a straight line along its current forward direction by a distance given
 * as whole units. The first tick fixes the target and issues a direct walk or run. Later ticks
 * succeed as soon as the actor is standing. An escape interrupt stops the actor and fails.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ActionProcMoveStraight : ActionProcBase
{
    private enum State
    {
        SetTarget,
        Move,
    }

    private State CurrentState;
    private int moveUnit;
    private MoveType moveType;

    public ActionProcMoveStraight(TacticsContext context)
    {
        this.moveUnit = context.moveUnit;
        this.moveType = context.moveType;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "MoveStraight:" + CurrentState.ToString();
        }

        switch (CurrentState)
        {
            case State.SetTarget:
                return DoSetTarget(context);
            case State.Move:
                return DoMove(context);
            default:
                return TacticsActionProcessor.Return.Failure;
        }
    }

    private TacticsActionProcessor.Return DoSetTarget(TacticsContext context)
    {
        // The target is the current position plus the forward vector times moveUnit. For example,
        // from (1,0,1) facing (0,0,1) with moveUnit 3, the target is (1,0,4). It is fixed here and
        // never recomputed.
        Vector3 targetPos = context.OwnerActor.Position;
        targetPos += context.OwnerActor.Forward * moveUnit;

        if(moveType == MoveType.Walk)
        {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(targetPos, false);
        }
        else
        {
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(targetPos, false);
        }

        CurrentState = State.Move;
        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoMove(TacticsContext context)
    {
        // Completion depends on the actor standing, not on reaching the target, so any stop ends
        // the action with Success.
        if (context.OwnerActor.actorState.IsStanding())
        {
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        // Movement is stopped before failing, so the actor does not carry on towards the target.
        context.OwnerActor.moveControl.Stop();
        return TacticsActionProcessor.Return.Failure;
    }
}
