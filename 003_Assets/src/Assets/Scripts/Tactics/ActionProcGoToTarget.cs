/*
 * Moves the owner actor along a path-finding route to a given object's transform, with a
 * configurable move type, arrival radius, optional final facing and optional interrupt immunity.
 * The first tick requests the route. Later ticks either finish, by stopping or
 * rotating-and-stopping once close on the ground plane, or re-request a route to the target's
 * current position while the path ticket is non-null.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ActionProcGoToTarget : ActionProcBase
{
    private enum State
    {
        Find,
        Move,
    }

    private State CurrentState;

    private Transform TargetTransform;
    private PathFinderTicket pathFinderTicket;
    private MoveType MoveType;
    private bool DoRotate;
    /// <summary>
    /// Compared with the squared horizontal distance, so this is a squared radius: the default 1
    /// means 1 unit, and a value of 4 means 2 units.
    /// </summary>
    private float MaxDistance;
    private bool IgnoreInterrupt;

    /// <summary>
    /// Only the transform is kept, so the target's later movement is followed on every tick.
    /// </summary>
    public ActionProcGoToTarget(GameObject targetObject, MoveType moveType, bool doRotate, float maxDistance = 1f, bool ignoreInterrupt= false)
    {
        TargetTransform = targetObject.transform;
        this.MoveType = moveType;
        this.DoRotate = doRotate;
        this.MaxDistance = maxDistance;
        this.IgnoreInterrupt = ignoreInterrupt;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        switch (CurrentState)
        {
            case State.Find:
                if(MoveType == MoveType.Walk)
                {
                    pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(TargetTransform.position, pathFinderTicket);
                }
                else
                {
                    pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(TargetTransform.position, pathFinderTicket);
                }

                CurrentState = State.Move;
                return TacticsActionProcessor.Return.Running;
            case State.Move:
                Vector3 actorPos = context.OwnerActor.Position;
                Vector3 targetPos = TargetTransform.position;
                
                
                float sqrDistance = 0;
                // Height is ignored, and only the x and z offsets count. An offset of (0.6, 3,
                // 0.8) gives 1.0, which counts as arrived under the default radius.
                Vector2 length = new Vector2(targetPos.x - actorPos.x, targetPos.z - actorPos.z);
                sqrDistance = length.sqrMagnitude;

                // On arrival DoRotate chooses between taking the target's y facing and stopping in
                // place. Either way the switch then breaks out to Success.
                if (sqrDistance <= MaxDistance)
                {
                    if (DoRotate)
                    {
                        context.OwnerActor.moveControl.ImmediateRotateAndStop(TargetTransform.rotation.eulerAngles.y);
                    }
                    else
                    {
                        context.OwnerActor.moveControl.Stop();
                    }
                }
                else
                {
                    // With a null ticket the route is not refreshed, but the state still reports
                    // Running.
                    if (pathFinderTicket != null)
                    {
                        if (MoveType == MoveType.Walk)
                        {
                            pathFinderTicket = context.OwnerActor.moveControl.SetWalkTargetPosition(targetPos, pathFinderTicket);
                        }
                        else
                        {
                            pathFinderTicket = context.OwnerActor.moveControl.SetRunTargetPosition(targetPos, pathFinderTicket);
                        }
                    }
                    return TacticsActionProcessor.Return.Running;
                }
                break;
        }
        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        // With IgnoreInterrupt set, this returns Running without clearing the interrupt and
        // without running the distance check for that tick.
        if (IgnoreInterrupt)
        {
            return TacticsActionProcessor.Return.Running;
        }
        else
        {
            context.ClearInterrupt();
            return TacticsActionProcessor.Return.Failure;
        }
    }
}
