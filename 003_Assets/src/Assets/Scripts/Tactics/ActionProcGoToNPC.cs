/*
 * Sends the owner actor along a path-finding route to the transform of its Line object, and
 * finishes once the actor is close on the ground plane. The first tick requests the route. Later
 * ticks measure the horizontal distance and either turn the actor to the target's facing and stop,
 * or re-request a route while the path ticket is non-null. An escape interrupt ends it with
 * Failure.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ActionProcGoToNPC : ActionProcBase
{
    private enum State
    {
        FindNPC,
        GoToNPC,
    }

    /// <summary>
    /// Starts at FindNPC, the default enum value, so the first tick always requests the route.
    /// </summary>
    private State CurrentState;

    private Transform NPCTransform;
    private PathFinderTicket pathFinderTicket;
    private MoveType moveType;

    public ActionProcGoToNPC(TacticsContext context)
    {
        this.moveType = context.moveType;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        switch (CurrentState)
        {
            case State.FindNPC:
                // The target is the owner actor's own Line object, read once and then followed
                // every tick through NPCTransform.
                GameObject npcLine = context.OwnerActor.Line;
                NPCTransform = npcLine.transform;
                if (moveType == MoveType.Walk)
                {
                    pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(NPCTransform.position, pathFinderTicket);
                }
                else
                {
                    pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(NPCTransform.position, pathFinderTicket);
                }

                CurrentState = State.GoToNPC;
                return TacticsActionProcessor.Return.Running;
            case State.GoToNPC:
                Vector3 actorPos = context.OwnerActor.Position;
                Vector3 npcPos = NPCTransform.position;

                // Height is ignored. The squared XZ distance is compared with 0.3, so the stop
                // radius is about 0.55 units: an offset of (0.5, 0, 0.2) gives 0.29 and stops the
                // actor.
                float sqrDistance = 0;
                Vector2 length = new Vector2(npcPos.x - actorPos.x, npcPos.z - actorPos.z);
                sqrDistance = length.sqrMagnitude;

                if (sqrDistance < 0.3f)
                {
                    context.OwnerActor.moveControl.ImmediateRotateAndStop(NPCTransform.rotation.eulerAngles.y);
                }
                else
                {
                    // With a null ticket the route is not refreshed, but the state still reports
                    // Running.
                    if (pathFinderTicket != null)
                    {
                        if (moveType == MoveType.Walk)
                        {
                            pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(npcPos, pathFinderTicket);
                        }
                        else
                        {
                            pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(NPCTransform.position, pathFinderTicket);
                        }
                    }
                    return TacticsActionProcessor.Return.Running;
                }
                // On arrival the switch breaks out to Success in the same tick as the stop.
                break;
        }
        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        // The interrupt is cleared and the walk is abandoned with Failure.
        return TacticsActionProcessor.Return.Failure;
    }
}
