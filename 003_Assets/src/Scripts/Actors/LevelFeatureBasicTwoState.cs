using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A level feature used in two steps: an actor goes to one of its init points, then to the
/// main point of the same index (a door, a bed, a chair, a fusion spot ...).
/// EventStates holds the actor using each index, null when free.
/// </summary>
public class LevelFeatureBasicTwoState : MonoBehaviour
{
    public List<GameObject> EventInits = new List<GameObject>();
    public List<GameObject> EventMains = new List<GameObject>();

    public List<Actor> EventStates = new List<Actor>();

    protected virtual void Awake()
    {
        // one state per index, free at first
        while (EventStates.Count < EventInits.Count)
        {
            EventStates.Add(null);
        }
    }
}
