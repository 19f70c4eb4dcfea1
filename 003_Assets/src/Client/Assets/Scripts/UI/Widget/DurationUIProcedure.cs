using System;

// The texts of a work's duration ("HH:mm:ss").
public static class DurationUIProcedure
{
    public static string GetDurationLabel(TimeSpan duration)
    {
        if (duration < TimeSpan.Zero)
        {
            duration = TimeSpan.Zero;
        }

        return TimeManager.GenTimeStringFromTimeSpan(duration);
    }

    // Blue when the party has the mastery the work asks; red when it lacks it with a full party (the work then takes
    // longer, see CommonCalculator.CalculateEffectiveDurationByMastery); plain otherwise.
    public static string GetDurationLabelWithMasteryColor(TimeSpan duration, bool isMasteryEnough, int partyMemberCount, int maxPartyMemberCount)
    {
        string label = GetDurationLabel(duration);

        if (isMasteryEnough)
        {
            return BBCodeProcedure.SetBBCode(BBCodeType.Blue, label);
        }

        if (partyMemberCount >= maxPartyMemberCount)
        {
            return BBCodeProcedure.SetBBCode(BBCodeType.Red, label);
        }

        return label;
    }
}
