/// <summary>
/// A party's mastery against the mastery a work needs: a work starts when the party has enough,
/// or when the party is full (it then only takes longer, see CommonCalculator.CalculateEffectiveDurationByMastery).
/// </summary>
public static class MasteryPointProcedure
{
    public static bool IsReadyToWork(int currentPoint, int requiredPoint, int partyMemberCount, int maxPartyMemberCount)
    {
        return currentPoint >= requiredPoint || partyMemberCount >= maxPartyMemberCount;
    }

    /// <summary>
    /// "current/required": the current point red when the work cannot start, yellow when it starts slower
    /// </summary>
    public static string GetRequiredPointLabel(int currentPoint, int requiredPoint, int partyMemberCount, int maxPartyMemberCount)
    {
        if (currentPoint >= requiredPoint)
        {
            return string.Format("{0}/{1}", currentPoint, requiredPoint);
        }

        var color = IsReadyToWork(currentPoint, requiredPoint, partyMemberCount, maxPartyMemberCount) ? BBCodeType.Yellow : BBCodeType.Red;
        return string.Format("[{2}]{0}[-]/{1}", currentPoint, requiredPoint, BBCodeProcedure.GetBBCode(color));
    }
}
