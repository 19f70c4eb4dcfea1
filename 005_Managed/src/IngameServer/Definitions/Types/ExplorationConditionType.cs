/// <summary>
/// Members take the values 0 to 4 in declaration order, and the aliases depend on that order.
/// </summary>
public enum DifficultyType : int
{
    VeryEasy,
    Easy,
    Normal,
    Hard, //== BossBattle
    VeryHard,

    #region other names of the members above
    // names the client code reads for the members above
    EASY = Easy,
    Heroic = Hard,
    Epic = VeryHard,
    HIGHEST = VeryHard,
    #endregion
};

public enum BoostWorkType : int
{
    Invalid = 0,
    Alchemy,
    Cook,
    FloorReinforce,
    ItemModify,

    #region other names of the members above
    // names the client code reads for the members above
    ModifyItem = ItemModify,
    #endregion
}

public enum AdsRewardType : int
{
    Invalid = 0,        

    Gem,
    Gold,
    Stamina,
    /// <summary>
    /// The unused members keep their slots. Removing one would shift the value of Material, which
    /// is 6.
    /// </summary>
    Equipment,        // not used
    Consumable,       // not used
    Material          // not used, use ADS_ITEM_REWARD or ADS_DAILY_ITEM_REWARD
};    
