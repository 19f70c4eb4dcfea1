/// <summary>
/// Mana the heroes gather in battle, for whom listens (the arena's mana gauges).
/// </summary>
public static class AccumManaProcedure
{
    // the attacker and the defender of a hit, and the mana each of them gathered by it
    public delegate void ManaAccumulatingDelegate(HeroData attacker, HeroData defender, float attackerValue, float defenderValue);

    public static event ManaAccumulatingDelegate ManaAccumulating;
}
