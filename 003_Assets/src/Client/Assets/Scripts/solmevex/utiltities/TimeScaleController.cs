/*
 * Keeps a list of timed Time.timeScale requests and advances their lifetimes in real time each
 * frame. Time.timeScale is always set from the first entry, or reset to 1 when the list is empty.
 * An exclusive entry at the front ages alone while the ones behind it wait. Otherwise all entries
 * age together and expired ones are dropped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller for client Time.timeScale control
/// </summary>
public class TimeScaleController : MonoBehaviour
{
    public class TimeScaleData
    {
        public bool isExclusive;
        public float scale;
        public float duration;
        public bool easing;
        public float easingBeginDur;
        public float easingEndDur;
        public float actualElapsedTime;

        public TimeScaleData(float aScale, float aDuration, bool aEasing)
        {
            isExclusive = false;
            scale = aScale;
            duration = aDuration;
            easing = aEasing;
            actualElapsedTime = 0;
        }
    }

    // member variables
    private List<TimeScaleData> timeScales;
    private List<TimeScaleData> timeScalesBuffer;

    /// <summary>
    /// The lists are created here, so Push and InsertExclusiveAtFirst need Start to have run first.
    /// </summary>
    void Start()
    {
        timeScales = new List<TimeScaleData>();
        timeScalesBuffer = new List<TimeScaleData>();
    }

    void Update()
    {
        if (timeScales.Count == 0)
        {
            return;
        }

        // Recovers unscaled frame time: timeScale 0.5 and deltaTime 0.008 give 0.016 s. At scale
        // 0, deltaTime is zero, so unscaledDeltaTime is used instead.
        float actualElapsedTime = Time.unscaledDeltaTime;
        if (Time.timeScale > 0)
        {
            actualElapsedTime = Time.deltaTime / Time.timeScale;
        }

        timeScalesBuffer.Clear();

        // Advance adds the entry to the buffer only while it is alive, so an empty buffer means
        // the exclusive entry has expired.
        TimeScaleData first = timeScales[0];
        if (first.isExclusive == true)
        {
            this.Advance(first, actualElapsedTime);
            if (timeScalesBuffer.Count == 0)
            {
                timeScales.RemoveAt(0);
            }
            timeScalesBuffer.Clear();
        }
        else
        {
            // Survivors are collected in the buffer and replace the list, which avoids removing
            // items during the foreach.
            foreach (TimeScaleData data in timeScales)
            {
                this.Advance(data, actualElapsedTime);
            }
            timeScales.Clear();
            timeScales.AddRange(timeScalesBuffer);
            timeScalesBuffer.Clear();
        }

        if (timeScales.Count == 0)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = timeScales[0].scale;
        }
    }

    private void Advance(TimeScaleData data, float elapsed)
    {
        data.actualElapsedTime += elapsed;

        // Lifetime is real seconds: a duration of 2 keeps the entry for two real seconds at any
        // scale, and a duration of 0 drops it on the first update.
        if (data.actualElapsedTime < data.duration)
        {
            this.timeScalesBuffer.Add(data);
        }
    }

    // public methods
    public void Push(float scale, float duration, bool easing)
    {
        TimeScaleData newData = new TimeScaleData(scale, duration, easing);
        timeScales.Add(newData);
    }

    public void InsertExclusiveAtFirst(float scale, float duration)
    {
        TimeScaleData newData = new TimeScaleData(scale, duration, false);
        newData.isExclusive = true;
        // Inserting at index 0 makes it both the applied scale and the only entry that ages until
        // it expires.
        timeScales.Insert(0, newData);
    }

    public void RemoveFirst()
    {
        if (timeScales.Count > 0)
        {
            timeScales.RemoveAt(0);
            if (timeScales.Count == 0)
            {
                Time.timeScale = 1;
            }
        }
    }

    public void Clear()
    {
        timeScales.Clear();
        Time.timeScale = 1;
    }
}
