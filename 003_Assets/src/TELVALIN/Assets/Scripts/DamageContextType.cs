namespace LathGames.Scripts.BattleProcedure
{
    /// <summary>
    /// What happened to a hit (BattleProcedure.DamageContext). Bit values, as they are kept in a Flag.
    /// </summary>
    public enum DamageContextType
    {
        Ignored = 1 << 0,
        Evaded = 1 << 1,
        Critical = 1 << 2,
        Blocked = 1 << 3,
    }
}
