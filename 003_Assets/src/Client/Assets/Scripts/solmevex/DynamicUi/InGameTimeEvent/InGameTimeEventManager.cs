using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 게임 내에서 특정 시점에서의 이벤트 처리를 총괄
/// 
/// Game 시작 후 시간이 직접 카운팅 해서 이벤트 시점에 이벤트를 불러준다
/// 인게임 내의 Coroutine이 일시정지(TimeScale=0) 되어도 정상적인 시점에 이벤트를 불러서
/// 시간 관련 이벤트에 대해 정확한 처리를 할 수 있다. (과녁 상점, 출구 퀘스트 등)
/// </summary>
public class InGameTimeEventManager : MonoBehaviour
{
    // --------------------------
    // Public members
    // --------------------------
    public delegate void InGameTimeEventCallback();

    // --------------------------
    // Private members
    // --------------------------
    private struct InGameTimeEvent
    {
        public int eventIndex;       // Unique event id
        public bool IsInstant;       // InstantEvent ?

        // These members are being changed continously by 'TimerCoroutine'
        // --------------------------------------------------------------
        public bool IsFirstEvent;    // Is this first event for starting ?
        public float StartTime;      // It will be used only when 'IsFirstEvent' set to be 'true'
        public float TimePeriod;     // It will be used only when 'IsFirstEvent' set to be 'false'
        // --------------------------------------------------------------

        public InGameTimeEventCallback EventHandler; // Event handler for firing event
        public CoroutineMonoBehaviour CoroutineMonoBehaviour;
    }

    private bool StartTimer = false;

    private Dictionary<int, InGameTimeEvent> Events;
    private int EventIndex;

    // --------------------------
    // Public methods
    // --------------------------
    public void ProcessEvents()
    {
        // Copy first: a negative start time fires the handler inside StartCoroutine, and that
        // handler may deregister or register events while this loop is running.
        Dictionary<int, InGameTimeEvent> tempEvents = new Dictionary<int, InGameTimeEvent>(Events);
        // Set before the loop so events registered from a handler from now on start their own
        // coroutine in RegisterEvent.
        StartTimer = true;
        foreach (KeyValuePair<int, InGameTimeEvent> pair in tempEvents)
        {
            pair.Value.CoroutineMonoBehaviour.StartCoroutine(TimerCoroutine(pair.Value));
        }
    }

    /// <summary>
    /// Must run before any Register call, because Events is null until then. Host objects of
    /// earlier events are not destroyed here.
    /// </summary>
    public void Init()
    {
        Events = new Dictionary<int, InGameTimeEvent>();
        EventIndex = 1;
    }

    public int RegisterInstantEvent(float startTime, InGameTimeEventCallback eventHandler)
    {
        return RegisterEvent(startTime, 0f, eventHandler, true);
    }

    public int RegisterPermanentEvent(float startTime, float timePeriod, InGameTimeEventCallback eventHandler)
    {
        return RegisterEvent(startTime, timePeriod, eventHandler, false);
    }

    int RegisterEvent(float startTime, float timePeriod, InGameTimeEventCallback eventHandler, bool isInstant)
    {
        // Ids start at 1 after Init and are never reused until the next Init.
        int eventIndex = EventIndex++;

        InGameTimeEvent eventItem;
        eventItem.eventIndex = eventIndex;
        eventItem.IsInstant = isInstant;
        eventItem.IsFirstEvent = true;
        eventItem.StartTime = startTime;
        eventItem.TimePeriod = timePeriod;
        eventItem.EventHandler = eventHandler;

        // Each event gets its own host object, so destroying it in DeregisterEvent stops only this
        // event's coroutine.
        eventItem.CoroutineMonoBehaviour = CommonProcedure.CreateInstanceUnder<CoroutineMonoBehaviour>(gameObject, "System/CoroutineMonoBehaviour");
        eventItem.CoroutineMonoBehaviour.gameObject.transform.name = "InGameTimeEvent_" + eventIndex;

        Events[eventIndex] = eventItem;

        if (StartTimer)
        {
            eventItem.CoroutineMonoBehaviour.StartCoroutine(TimerCoroutine(eventItem));
        }

        return eventIndex;
    }

    /// <summary>
    /// timeEvent is a struct copy. Clearing IsFirstEvent changes only this coroutine's copy, never
    /// the entry in Events.
    /// </summary>
    private IEnumerator TimerCoroutine(InGameTimeEvent timeEvent)
    {
        while (true)
        {
            float waitingSeconds;
            if (timeEvent.IsFirstEvent)
            {
                waitingSeconds = timeEvent.StartTime;
            }
            else
            {
                waitingSeconds = timeEvent.TimePeriod;
            }

            // A negative delay fires in the same step without yielding. A zero delay still yields
            // once.
            if (waitingSeconds < 0f)
            {
                waitingSeconds = 0f;
            }
            else
            {
                yield return new WaitForSeconds(waitingSeconds);
            }

            timeEvent.EventHandler();

            if (timeEvent.IsInstant)
            {
                DeregisterEvent(timeEvent.eventIndex);
                yield break;
            }

            // A permanent event repeats until something deregisters it. This check also covers a
            // handler deregistering its own event, since Destroy only takes effect later.
            if (!IsRegistered(timeEvent.eventIndex))
            {
                yield break;
            }

            // 다시 event가 불리게 되면 first가 아닐 수 밖에 없다.
            timeEvent.IsFirstEvent = false;
        }
    }

    public void DeregisterEvent(int eventIndex)
    {
        InGameTimeEvent eventItem;
        if (Events.TryGetValue(eventIndex, out eventItem))
        {
            Events.Remove(eventIndex);
            Destroy(eventItem.CoroutineMonoBehaviour.gameObject);
        }
    }

    private bool IsRegistered(int eventIndex)
    {
        return Events.ContainsKey(eventIndex);
    }
}
