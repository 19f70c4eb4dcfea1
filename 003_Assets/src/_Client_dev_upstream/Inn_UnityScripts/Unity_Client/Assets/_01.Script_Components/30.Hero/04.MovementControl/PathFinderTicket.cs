using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path request waiting in PathFinderManager. The mover keeps handing the ticket back
/// to LevelActorPropMatrix.FindPath until the path is found.
/// </summary>
public class PathFinderTicket
{
    public LevelActorPropMatrix Matrix { get; private set; }
    public Vector3 From { get; private set; }
    public Vector3 To { get; private set; }

    public bool IsDone { get; private set; }

    // Waypoints from the first to the destination
    public List<Vector3> Path { get; private set; }

    public PathFinderTicket(LevelActorPropMatrix matrix, Vector3 from, Vector3 to)
    {
        Matrix = matrix;
        From = from;
        To = to;
        IsDone = false;
    }

    public void Complete(List<Vector3> path)
    {
        Path = path;
        IsDone = true;
    }
}
