/// <summary>
/// How a tactics file has its actor stand: at ease in the inn, or ready for battle.
/// </summary>
public enum ActorStandType
{
    Peace,
    Battle,
}
