/// <summary>
/// A row of the duel reward table: the gems a duel achievement gives.
/// </summary>
public class DuelSpec
{
    public int UniqueIndex;
    /// <summary>
    /// Wins needed for this row. GemReward is the number of gems given.
    /// </summary>
    public int WinCount;
    public int GemReward;
}
