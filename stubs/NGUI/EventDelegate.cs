// Stand-in for NGUI (EventDelegate): a callback that NGUI's events hold in lists, either a delegate or a method of a
// script named as the inspector names it.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;
    private readonly MonoBehaviour target;
    private readonly string methodName;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (callback != null)
        {
            callback();
            return true;
        }
        return target != null && Messages.Invoke(target, methodName, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
            return;
        foreach (EventDelegate del in list.ToArray())
            if (del != null)
                del.Execute();
    }
}
