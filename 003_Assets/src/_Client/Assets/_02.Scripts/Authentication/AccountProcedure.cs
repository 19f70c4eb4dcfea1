using Inn.Network.API.Definitions.Types;

/// <summary>
/// Paying and earning the account's goods (gold, gem, mileage, stamina, friendship and advent points).
/// </summary>
public static class AccountProcedure
{
    private static AccountData Account
    {
        get { return GameInstance.Instance.PlayerData.AccountData; }
    }

    /// <summary>
    /// The player has at least that amount of the goods (costs that are not the account's goods, as real money, always pass)
    /// </summary>
    public static bool CanPay(CostType costType, long amount)
    {
        switch (costType)
        {
            case CostType.Gold:
                return Account.GoldCount >= amount;
            case CostType.Gem:
                return Account.GemCount >= amount;
            case CostType.Mileage:
                return Account.Mileage >= amount;
            case CostType.Stamina:
                return Account.Stamina >= amount;
            case CostType.FriendshipPoint:
                return Account.FriendSyncronizer.FriendSystemData.FriendShipPoint >= amount;
            case CostType.Cash:
            case CostType.FreePurchase:
            case CostType.None:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Takes the amount paid (the server has already taken it) from the account's goods
    /// </summary>
    public static void Pay(CostType costType, long amount)
    {
        switch (costType)
        {
            case CostType.Gold:
                Account.UseGold((int)amount);
                break;
            case CostType.Gem:
                Account.UseGem((int)amount);
                break;
            case CostType.Mileage:
                Account.UseMileage((int)amount);
                break;
            case CostType.Stamina:
                Account.UseStamina((int)amount);
                break;
            case CostType.FriendshipPoint:
                Account.UseFriendshipPoint((int)amount);
                break;
        }
    }

    /// <summary>
    /// Gold earned; showEffect: the gain is the player's own (a reward, a sale, a touch), not gold a hero spent in the inn
    /// </summary>
    public static void IncreaseGold(long amount, bool showEffect = false)
    {
        Account.AddGold((int)amount);
    }

    public static void IncreaseGem(long amount)
    {
        Account.AddGem((int)amount);
    }

    public static void IncreaseMileage(long amount)
    {
        Account.AddMileage((int)amount);
    }

    public static void IncreaseStamina(long amount)
    {
        Account.UpdateStamina(Account.Stamina + (int)amount);
        MainTopPanel.Instance.StaminaCounter.UpdateStamina();
    }

    public static void IncreaseFriendshipPoint(long amount)
    {
        Account.AddFriendshipPoint((int)amount);
    }

    public static void IncreaseAdventPoint(long amount)
    {
        Account.AddAdventPoint((int)amount);
    }

    /// <summary>
    /// The exp the account needs at that level to reach the next one
    /// </summary>
    public static long GetMaxExp(int level)
    {
        var levelSpecs = GameInstance.Instance.PlayerLevelSpec;
        var nextLevelSpec = levelSpecs.Find(level + 1) ?? levelSpecs.GetPlayerLevelSpec(level);
        return nextLevelSpec.Exp;
    }
}
