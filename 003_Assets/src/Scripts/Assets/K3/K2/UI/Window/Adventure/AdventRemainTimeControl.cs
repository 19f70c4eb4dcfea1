/*
 * Counts down to a finish time in a label, refreshing once per second. It sets AdventIsNotActive
 * when the time runs out while the countdown is running.
 */
using System.Collections;
using gartaVel.Engine.Time;
using UnityEngine;

public class AdventRemainTimeControl : MonoBehaviour
{
    public UILabel RemainTimeLabel;
    
    [HideInInspector] public bool AdventIsNotActive;
    private UTCDateTime FinishTime;

    public void Init(UTCDateTime finishTime)
    {
        FinishTime = finishTime;
        StartCoroutine(Timer());
    }

    private IEnumerator Timer()
    {
        var now = TimeManager.Now();
        // If the time has already passed at the start, the label is cleared and the routine ends
        // without setting AdventIsNotActive.
        if (FinishTime <= now)
        {
            RemainTimeLabel.text = string.Empty;
            yield break;
        }

        while (true)
        {
            now = TimeManager.Now();
            if (FinishTime <= now)
            {
                RemainTimeLabel.text = string.Empty;
                AdventIsNotActive = true;
                yield break;
            }

            var remainTime = FinishTime - now;
            // Whole days get their own prefix because HH only covers hours below a day. For
            // example, 2 days, 3 h and 5 min shows "2D:03:05", while under a day shows "03:05:07".
            if (remainTime.Days > 0)
            {
                RemainTimeLabel.text = string.Format("{0}D:", remainTime.Days);
                RemainTimeLabel.text += new UTCDateTime(remainTime.Ticks).ToString("HH:mm");
            }
            else
            {
                RemainTimeLabel.text = new UTCDateTime(remainTime.Ticks).ToString("HH:mm:ss");
            }
            yield return new WaitForSeconds(1.0f);
        }
    }
}
