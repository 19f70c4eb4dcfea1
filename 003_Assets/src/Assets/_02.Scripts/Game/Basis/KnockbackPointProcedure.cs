/// <summary>
/// Decides knockback: the defender's state and immunity must both allow it, then a uniform roll
/// must not exceed point.
/// </summary>
public static class KnockbackPointProcedure
{
    public static bool CheckKnockback(float point, HeroData defender)
    {
        if ( !defender.Actor.actorState.IsKnockbackable() ) return false;
        if ( defender.Actor.Is(ImmuneType.Knockback) ) return false;
        float randomPrecent = UnityEngine.Random.value;
        // With point 0.25, rolls up to 0.25 succeed; point 0 almost never passes and point 1
        // always does.
        if ( randomPrecent > point ) return false;
        return true;
    }
}
