public enum DifficultyType : int
{
    VeryEasy,
    Easy,
    Normal,
    Hard, //== BossBattle
    VeryHard,
};

public enum BoostWorkType : int
{
    Invalid = 0,
    Alchemy,
    Cook,
    FloorReinforce,
    ItemModify 
}

public enum AdsRewardType : int
{
    Invalid = 0,        

    Gem,
    Gold,
    Stamina,
    Equipment,        // not used
    Consumable,       // not used
    Material          // not used, use ADS_ITEM_REWARD or ADS_DAILY_ITEM_REWARD
};    
