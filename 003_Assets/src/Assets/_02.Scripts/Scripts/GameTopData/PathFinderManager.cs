using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the requested paths a few a frame, so that many actors asking at once do not stall a frame.
/// </summary>
public class PathFinderManager : MonoBehaviour
{
    public int MaxPathsPerFrame = 4;

    private Queue<PathFinderTicket> tickets = new Queue<PathFinderTicket>();

    public void Init()
    {
        tickets.Clear();
    }

    public void Request(PathFinderTicket ticket)
    {
        tickets.Enqueue(ticket);
    }

    void Update()
    {
        for (int i = 0; i < MaxPathsPerFrame && tickets.Count > 0; ++i)
        {
            PathFinderTicket ticket = tickets.Dequeue();

            // The level may be gone since the request
            if (ticket.Matrix == null)
            {
                ticket.Complete(new List<Vector3> { ticket.To });
                continue;
            }

            ticket.Complete(ticket.Matrix.FindPathNow(ticket.From, ticket.To));
        }
    }
}
