/*
 * Runs callbacks at points in server-adjusted real time, either once or repeatedly with a fixed
 * period, using one System.Timers.Timer per event. Timers fire on thread-pool threads, so
 * TimerEventHandler only queues the event under a lock and reschedules or drops it.
 * FireEventsCoroutine drains the queue on Unity's main thread and invokes the handlers there.
 * Events can be registered before ProcessEvents, but their timers start only once ProcessEvents
 * has run; later registrations start immediately.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;
using gartaVel.Engine.Time;

/// <summary>
/// 시스템 시간을 기준으로 Event를 처리해주는 클래스
/// 
/// 출전 (시간이 지나면서 HP등이 회복)
/// </summary>
public class RealTimeEventManager : MonoBehaviour
{
    // --------------------------
    // Public members
    // --------------------------
    public delegate void RealTimeEventCallback();

    // --------------------------
    // Private members
    // --------------------------
    private enum EventActionType { Invalid, Add, Remove }

    private struct RealTimeEvent
    {
        public long eventIndex;                  // Unique event id
        public bool IsInstant;                   // InstantEvent ?

        // These members are being changed continously by 'TimerEventHandler'
        // --------------------------------------------------------------
        public bool IsFirstEvent;                // Is this first event for starting ?
        public UTCDateTime StartTime;         // It will be used only when 'IsFirstEvent' set to be 'true'
        public TimeSpan TimePeriod;             // It will be used only when 'IsFirstEvent' set to be 'false'
        // --------------------------------------------------------------

        public RealTimeEventCallback EventHandler;  // Event handler for firing event
        /// <summary>
        /// Elapsed is wired once at registration. TimerEventHandler stops it after each firing and
        /// CreateEventTimer restarts it with a new interval.
        /// </summary>
        public System.Timers.Timer Timer;
    }

    /// <summary>
    /// Set by ProcessEvents; after that, RegisterEvent starts each new event's timer straight away.
    /// </summary>
    private bool TimerBeginToWork = false;

    private Dictionary<long, RealTimeEvent> Events = new Dictionary<long, RealTimeEvent>();
    private long EventIndex = 1;
    // Queue for enqueue RealTimeEvent that ready to fire events
    private Queue<RealTimeEvent> ReadyToFireEvents = new Queue<RealTimeEvent>();

    // --------------------------
    // Public methods
    // --------------------------
    public void ProcessEvents()
    {
        // Iterates a copy because CreateEventTimer may call TimerEventHandler synchronously for
        // overdue events, which writes to or removes from Events during the loop.
        Dictionary<long, RealTimeEvent> tempEvents = new Dictionary<long, RealTimeEvent>(Events);
        TimerBeginToWork = true;
        foreach (KeyValuePair<long, RealTimeEvent> pair in tempEvents)
        {
            CreateEventTimer(pair.Value);
        }

        // Started once here; only this coroutine invokes the queued handlers, so callbacks run on
        // the main thread.
        StartCoroutine(FireEventsCoroutine());
    }

    private void OnDestroy()
    {
        // A copy again, since DeregisterEvent removes entries from Events; removing stops each
        // timer so none fires after destruction.
        Dictionary<long, RealTimeEvent> tempEvents = new Dictionary<long, RealTimeEvent>(Events);
        foreach (KeyValuePair<long, RealTimeEvent> pair in tempEvents)
        {
            DeregisterEvent(pair.Key);
        }
    }

    /// <summary>
    /// Every 0.1 s of real time it empties the whole queue, so several firings that arrive between
    /// checks all run in the same frame, in arrival order.
    /// </summary>
    private IEnumerator FireEventsCoroutine()
    {
        while (true)
        {
            yield return CoroutineUtil.WaitForRealSeconds(0.1f);

            while (true)
            {
                RealTimeEvent timeEvent;
                // The lock covers only the dequeue, so a handler can register or deregister events
                // without holding the lock the timer threads need.
                lock (this)
                {
                    if (ReadyToFireEvents.Count == 0)
                    {
                        break;
                    }
                    timeEvent = ReadyToFireEvents.Dequeue();
                }
                if (timeEvent.EventHandler != null)
                {
                    timeEvent.EventHandler();
                }
            }
        }
    }

    public void Init()
    {
        // Replaces Events with an empty dictionary and restarts id numbering at 1; the pending
        // queue is not touched here.
        if (Events != null)
        {
            Events = new Dictionary<long, RealTimeEvent>();
        }

        if (EventIndex != 1)
        {
            EventIndex = 1;
        }
    }

    public long RegisterInstantEvent(UTCDateTime startTime, RealTimeEventCallback eventHandler)
    {
        return RegisterEvent(startTime, TimeSpan.Zero, eventHandler, true);
    }

    public long RegisterPermanentEvent(UTCDateTime startTime, TimeSpan timePeriod, RealTimeEventCallback eventHandler)
    {
        return RegisterEvent(startTime, timePeriod, eventHandler, false);
    }

    private long RegisterEvent(UTCDateTime startTime, TimeSpan timePeriod, RealTimeEventCallback eventHandler, bool isInstant)
    {
        // Ids start at 1 and increase by one per registration; they are never reused until Init
        // resets the counter.
        long eventIndex = EventIndex++;

        RealTimeEvent eventItem;
        eventItem.eventIndex = eventIndex;
        eventItem.IsInstant = isInstant;
        eventItem.IsFirstEvent = true;
        eventItem.StartTime = startTime;
        eventItem.TimePeriod = timePeriod;
        eventItem.EventHandler = eventHandler;
        eventItem.Timer = new System.Timers.Timer();
        // The lambda captures the registration-time struct, so every Elapsed call passes
        // IsFirstEvent true and the original StartTime. TimerEventHandler then sets the real state
        // on its own copy.
        eventItem.Timer.Elapsed += (x, y) => TimerEventHandler(eventItem);

        ControlEvent(eventIndex, EventActionType.Add, eventItem);

        if (TimerBeginToWork)
        {
            CreateEventTimer(eventItem);
        }

        return eventIndex;
    }

    private void CreateEventTimer(RealTimeEvent timeEvent)
    {
        double waitingSeconds;
        if (timeEvent.IsFirstEvent)
        {
            // Example: StartTime 30 s after TimeManager.Now() gives 30; a StartTime already past
            // gives a negative value and fires at once below.
            waitingSeconds = timeEvent.StartTime.Subtract(TimeManager.Now()).TotalSeconds;
        }
        else
        {
            waitingSeconds = timeEvent.TimePeriod.TotalSeconds;
        }

        // Overdue or immediate events skip the timer and fire synchronously. For a permanent
        // event, this queues it and reschedules it one period ahead.
        if (waitingSeconds <= 0)
        {
            TimerEventHandler(timeEvent);
            return;
        }

        // Interval is in milliseconds, so 30 s becomes 30000.
        timeEvent.Timer.Interval = waitingSeconds * 1000;
        timeEvent.Timer.Start();
    }

    private void TimerEventHandler(RealTimeEvent timeEvent)
    {
        // Runs on a timer thread; the lock serialises it with deregistration and with the
        // coroutine's dequeue.
        lock (this)
        {
            // The event may have been deregistered after its timer elapsed; then it is dropped
            // without queuing.
            if (!Events.ContainsKey(timeEvent.eventIndex))
            {
                timeEvent.Timer.Stop();
                return;
            }

            ReadyToFireEvents.Enqueue(timeEvent);
            // Timers default to AutoReset, so stopping prevents a second elapse before the next
            // interval is set.
            timeEvent.Timer.Stop();

            if (timeEvent.IsInstant)
            {
                // Passes false so the firing just queued is not purged; the event still runs once
                // in the coroutine.
                DeregisterEvent(timeEvent.eventIndex, false);
            }
            else
            {
                timeEvent.IsFirstEvent = false;
                // StartTime becomes the last fire time, which GetRemainTime uses as the base for
                // the next period; the updated copy is written back so Events reflects it.
                timeEvent.StartTime = TimeManager.Now();
                Events[timeEvent.eventIndex] = timeEvent;
                CreateEventTimer(timeEvent);
            }
        }
    }

    public void DeregisterEvent(long eventIndex, bool removeAlreadyFired = true)
    {
        lock (this)
        {
            RealTimeEvent eventItem;
            if (Events.TryGetValue(eventIndex, out eventItem))
            {
                ControlEvent(eventIndex, EventActionType.Remove, eventItem);
            }

            if (removeAlreadyFired)
            {
                // With removeAlreadyFired, firings already queued but not yet run are dropped by
                // rebuilding the queue without this id; other events keep their order.
                List<RealTimeEvent> queueAsList = new List<RealTimeEvent>(ReadyToFireEvents);
                ReadyToFireEvents.Clear();
                for (int i = 0; i < queueAsList.Count; ++i)
                {
                    RealTimeEvent item = queueAsList[i];
                    if (item.eventIndex != eventIndex)
                    {
                        ReadyToFireEvents.Enqueue(item);
                    }
                }
            }
        }
    }

    public TimeSpan GetRemainTime(int eventIndex)
    {
        RealTimeEvent eventItem;
        if (!Events.TryGetValue(eventIndex, out eventItem))
        {
            return TimeSpan.Zero;
        }

        // Example: last fired at T with a 10 min period, now T+3 min gives 7 min. An instant event
        // has a zero period, so this is the time left until its start; unknown ids give zero.
        var targetTime = eventItem.StartTime.Add(eventItem.TimePeriod);
        TimeSpan remainTime = targetTime - TimeManager.Now();
        return remainTime;
    }

    void ControlEvent(long eventIndex, EventActionType action, RealTimeEvent eventItem)
    {
        // C# lock is reentrant, so calls arriving from DeregisterEvent or TimerEventHandler, which
        // already hold this lock, do not block.
        lock (this)
        {
            if (Events != null)
            {
                if (action == EventActionType.Add)
                {
                    Events[eventIndex] = eventItem;
                }
                else if (action == EventActionType.Remove)
                {
                    Events.Remove(eventIndex);

                    if (eventItem.Timer != null)
                    {
                        eventItem.Timer.Stop();
                    }
                }
            }
        }
    }
}
