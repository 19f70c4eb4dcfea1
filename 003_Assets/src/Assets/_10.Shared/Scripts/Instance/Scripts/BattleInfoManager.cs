/// <summary>
/// The game-wide holder of the battle information, made with the game instance.
/// </summary>
public class BattleInfoManager
{
    private BattleInfoManager()
    {
    }

    public static BattleInfoManager Create()
    {
        return new BattleInfoManager();
    }
}
