using System;

/// <summary>
/// Game events that several parts listen to; each starts with no listener, so raising it is always safe.
/// </summary>
public static class EventProcedure
{
    // the account reached a new level (the new level)
    public static Action<int> AccountLevelUp = delegate { };

    // the current main quest was completed
    public static Action MainQuestComplete = delegate { };

    // a stage was cleared for the first time (new stages may be open)
    public static Action NewStageClear = delegate { };

    // what a hero did in battle (the hero, what it was, its value)
    public static Action<HeroData, BattleInfoType, float> BattleInfoNotified = delegate { };

    public static void NotifyBattleInfo(HeroData hero, BattleInfoType type, float value)
    {
        BattleInfoNotified(hero, type, value);
    }
}
