using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The movement shared by hero and prop actors: the position being moved to, and the
/// waypoints of the path after it. The subclasses move the actor toward targetPosition each frame
/// and, once there, ask IsPathEnded() for the next waypoint.
/// </summary>
public abstract class ActorMoveControl : MonoBehaviour {

    protected Stack<Vector3> pathStack = new Stack<Vector3>();
    protected Vector3 targetPosition;
    protected Vector3 lastPosition;

    // Moves straight toward the target (also up and down), not along the facing direction
    protected bool isHeightDifferent = false;

    protected bool isFlyActivated = false;
    protected bool isSitMoveActivated = false;
    protected bool isStandUpFromChairMoveActivated = false;

    public virtual void Init() {
        pathStack.Clear();
        targetPosition = transform.position;
        lastPosition = transform.position;
        isHeightDifferent = false;
        isFlyActivated = false;
        isSitMoveActivated = false;
        isStandUpFromChairMoveActivated = false;
    }

    public abstract void Stop();

    public abstract void StartStand();

    /// <summary>
    /// Sets the path to pos. Returns the ticket to hand back while the path is still being found, else null.
    /// </summary>
    protected abstract PathFinderTicket SetTargetPosition(Vector3 pos, PathFinderTicket ticket);

    protected abstract void SetRunTargetPositionCommon();

    protected void SetDirectTargetPosition(Vector3 pos) {
        SetDirectTargetPosition(pos, false);
    }

    protected void SetDirectTargetPosition(Vector3 pos, bool isHeightDifferent) {
        pathStack.Clear();
        targetPosition = pos;
        this.isHeightDifferent = isHeightDifferent;
    }

    /// <summary>
    /// Called on reaching targetPosition: moves on to the next waypoint, or tells that the path is over.
    /// </summary>
    protected bool IsPathEnded() {
        if (pathStack.Count == 0)
            return true;

        targetPosition = pathStack.Pop();
        return false;
    }

    public Vector3 GetFinalDestinationPosition() {
        if (pathStack.Count == 0)
            return targetPosition;

        Vector3[] waypoints = pathStack.ToArray();
        return waypoints[waypoints.Length - 1];
    }

    public PathFinderTicket SetRunTargetPosition(Vector3 position, PathFinderTicket ticket) {
        PathFinderTicket ret = SetTargetPosition(position, ticket);
        if (null == ret) {
            SetRunTargetPositionCommon();
        }

        return ret;
    }

    public void SetRunDirectTargetPosition(Vector3 position, bool isHeightDifferent) {
        SetDirectTargetPosition(position, isHeightDifferent);
        SetRunTargetPositionCommon();
    }

    public void SetRunDirectTargetPosition(Vector3 position) {
        this.SetRunDirectTargetPosition(position, false);
    }
}
