/// <summary>
/// What a hero did in battle, as EventProcedure.NotifyBattleInfo reports it.
/// </summary>
public enum BattleInfoType
{
    Damage,
}
