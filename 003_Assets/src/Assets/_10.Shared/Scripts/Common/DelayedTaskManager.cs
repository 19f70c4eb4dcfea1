/*
 * Queues DelayedTask objects, runs each one's Process in the order added at the next LateUpdate,
 * then clears the queue so each task runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class DelayedTaskManager : MonoBehaviour
{
    private List<DelayedTask> Tasks = new List<DelayedTask>();

    private void LateUpdate()
    {
        foreach (var it in Tasks)
        {
            it.Process();
        }

        Tasks.Clear();
    }

    public void AddTask(DelayedTask task)
    {
        Tasks.Add(task);
    }
}

public class DelayedTask
{
    public virtual void Process()
    {
    }
}
