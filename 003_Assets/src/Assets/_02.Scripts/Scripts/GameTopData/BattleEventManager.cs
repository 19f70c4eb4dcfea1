using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the battle events (a battle starts, the party waits for the next wave ...) in the order
/// they were added, one frame after another, on the game instance's update.
/// </summary>
public class BattleEventManager : MonoBehaviour
{
    private Queue<BattleEvent> events = new Queue<BattleEvent>();

    public void Add(BattleEvent battleEvent)
    {
        if (battleEvent != null)
        {
            events.Enqueue(battleEvent);
        }
    }

    public void Process(GameInstance gInstance)
    {
        // events added while processing wait for the next frame
        int count = events.Count;
        for (int i = 0; i < count; ++i)
        {
            events.Dequeue().Process(gInstance);
        }
    }
}
