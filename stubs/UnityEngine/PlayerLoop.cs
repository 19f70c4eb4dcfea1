// Stand-in for Unity's player loop. The host calls PlayerLoop.RunFrame() once a frame, as Unity's own loop would:
// it advances the clock by a fixed 1/30 s, then Start, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, and
// Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float Time;
            public float RepeatRate;
        }

        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        private static int pendingOperations;

        /// <summary>Operations in flight that a frame will finish (web requests).</summary>
        public static bool Pending
        {
            get { return Volatile.Read(ref pendingOperations) > 0 || destroys.Count > 0; }
        }

        internal static void BeginOperation() { Interlocked.Increment(ref pendingOperations); }
        internal static void EndOperation() { Interlocked.Decrement(ref pendingOperations); }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void RunFrame()
        {
            Time.Advance();

            // Start, for every script enabled since the last frame (and those that their Start enables).
            for (bool any = true; any; )
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToList())
                {
                    if (b.started || !IsRunning(b))
                        continue;
                    b.started = true;
                    any = true;
                    Messages.Invoke(b, "Start", null);
                }
            }

            // No FixedUpdate pass runs in this loop; Unity calls FixedUpdate on its fixed physics
            // step, before Update.
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(false);
            CallAll("LateUpdate");
            CallOnGUI();
            ResumeCoroutines(true);
            RunDestroys();
        }

        private static bool IsRunning(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject != null && !b.gameObject.isAsset && b.gameObject.activeInHierarchy;
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && IsRunning(b))
                    Messages.Invoke(b, message, null);
        }

        // Once a frame (Unity calls it for each GUI event; here there is one), the immediate-mode GUI's pass.
        private static void CallOnGUI()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.started || !IsRunning(b) || !Messages.Has(b, "OnGUI"))
                    continue;
                ImmediateGui.Begin(b);
                Messages.Invoke(b, "OnGUI", null);
            }
            ImmediateGui.EndFrame();
        }

        internal static void Register(Behaviour behaviour)
        {
            var mono = behaviour as MonoBehaviour;
            if (mono != null && !behaviours.Contains(mono))
                behaviours.Add(mono);
        }

        internal static void Forget(Component component)
        {
            var mono = component as MonoBehaviour;
            if (mono == null)
                return;
            behaviours.Remove(mono);
            StopCoroutines(mono, c => true);
            CancelInvoke(mono, null);
        }

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in coroutines.Where(c => c.Owner == (object)owner && match(c)).ToList())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        private static void Advance(Coroutine c)
        {
            while (!c.Done)
            {
                IEnumerator top = c.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    c.Stack.Clear();
                }
                if (c.Done)
                    return;
                if (!more)
                {
                    if (c.Stack.Count > 0)
                        c.Stack.Pop();
                    if (c.Stack.Count == 0)
                    {
                        c.Done = true;
                        coroutines.Remove(c);
                        // As in Unity, a coroutine that waits for this one goes on in the same frame.
                        foreach (Coroutine waiting in coroutines.Where(w => w.WaitingOn == c).ToList())
                            Advance(waiting);
                    }
                    continue;
                }

                object current = top.Current;
                if (current is IEnumerator)
                {
                    c.Stack.Push((IEnumerator)current);
                    continue;
                }
                // As in Unity, a coroutine that yields one already ended goes on at once.
                if (current is Coroutine && ((Coroutine)current).Done)
                    continue;
                c.WaitingOn = current;
                if (current is WaitForSeconds)
                    c.ResumeAt = Time.time + ((WaitForSeconds)current).Seconds;
                else if (current is WaitForSecondsRealtime)
                    c.ResumeAt = Time.realtimeSinceStartup + ((WaitForSecondsRealtime)current).waitTime;
                return;
            }
        }

        private static bool IsReady(Coroutine c, bool endOfFrame)
        {
            object w = c.WaitingOn;
            if (w is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= c.ResumeAt;
            if (w is WaitForSecondsRealtime)
                return Time.realtimeSinceStartup >= c.ResumeAt;
            if (w is Coroutine)
                return ((Coroutine)w).Done;
            if (w is AsyncOperation)
                return ((AsyncOperation)w).isDone;
            return true;
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.Done || !coroutines.Contains(c) || c.Started == Time.frameCount && !endOfFrame && !(c.WaitingOn is Coroutine))
                    continue;
                if (IsReady(c, endOfFrame))
                    Advance(c);
            }
        }
        #endregion

        #region Invoke
        internal static void Invoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            invokes.Add(new InvokeEntry { Owner = owner, MethodName = methodName, Time = Time.time + time, RepeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(e => e.Owner == (object)owner && (methodName == null || e.MethodName == methodName));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return invokes.Any(e => e.Owner == (object)owner && (methodName == null || e.MethodName == methodName));
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.Where(e => e.Time <= Time.time).ToList())
            {
                if (e.RepeatRate >= 0)
                    e.Time += Math.Max(e.RepeatRate, Time.deltaTime);
                else
                    invokes.Remove(e);
                if (!e.Owner.destroyed && e.Owner.gameObject.activeInHierarchy)
                    Messages.Invoke(e.Owner, e.MethodName, null);
            }
        }
        #endregion

        #region Destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroys()
        {
            foreach (var entry in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(entry);
                entry.Key.DestroyNow();
            }
        }
        #endregion
    }
}
