/*
 * Shows a countdown to the midnight captured at construction in a label, refreshed every second by
 * a permanent real-time event, and reports whether that midnight is still ahead. The event
 * deregisters itself once the label compares equal to null.
 */
using System;
using UnityEngine;

public class UiWinPopUpDailyStageSelectionRemainTimeControl
{
    private gartaVel.Engine.Time.UTCDateTime midNight;
    private UILabel remainTimeLabel;
    private long eventIndex;

    public UiWinPopUpDailyStageSelectionRemainTimeControl(UILabel timeLabel)
    {
        remainTimeLabel = timeLabel;
        // Read only once, so once this moment passes the countdown stays at zero.
        midNight = TimeManager.GetMidnightOfToday();

        eventIndex = GameInstance.Instance.RealTimeEventManager.RegisterPermanentEvent(TimeManager.Now(), TimeSpan.FromSeconds(1), SetRemainTimeUI);
    }

    private void SetRemainTimeUI()
    {
        if (remainTimeLabel == null)
        {
            GameInstance.Instance.RealTimeEventManager.DeregisterEvent(eventIndex);
            return;
        }

        gartaVel.Engine.Time.UTCDateTime _now = TimeManager.Now();
        TimeSpan remainTime = midNight - _now;

        // Past midnight, the display clamps to 00:00:00 and turns red.
        if (midNight < _now)
        {
            remainTime = TimeSpan.Zero;
            remainTimeLabel.color = Color.red;
        }

        // Hours come from TotalHours, so they may exceed 23: 26h 3m 9s shows "26:03:09".
        remainTimeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(remainTime.TotalHours), remainTime.Minutes, remainTime.Seconds);
    }

    public bool IsTimeRemaining
    {
        get
        {
            return (midNight > TimeManager.Now());
        }
    }
}
