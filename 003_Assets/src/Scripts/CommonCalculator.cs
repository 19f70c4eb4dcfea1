/*
 * Stateless static helpers that turn game values into costs, durations, rewards and flags. Most
 * are plain arithmetic on their arguments. A few read spec tables through GameInstance.Instance
 * (wave, hero, item and cash shop specs), so they need the game instance loaded first. The time
 * helpers snap a UTCDateTime to midnight of its day and then add whole days. The event helpers
 * work in pairs: EventEndTime reads one event's end time, and IsEventActivated sends each event
 * type to a private check that also needs the IsEvent flag and a current time no later than that
 * end.
 */
using System;
using gartaVel.Engine.Time;
using System.Collections.Generic;
using Inn.Network.API.Definitions.PacketInfo;

public class CommonCalculator
{
    /// <summary>
    /// Maps an inn level type to the scene spec name to load. Each listed type has a fixed "_01"
    /// name, and every other value falls through to the exception below.
    /// </summary>
    public static string GetLevelSpecNameFromInnLevelType(Inn.Network.API.Definitions.Types.LevelType type)
    {
        switch (type)
        {
            case Inn.Network.API.Definitions.Types.LevelType.Lobby:
                return ("Lobby_01");

            case Inn.Network.API.Definitions.Types.LevelType.DungeonGate:
                return ("DungeonGate_01");

            case Inn.Network.API.Definitions.Types.LevelType.StandEmployee:
                return ("InnOwnerRoom_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.Bedroom:
                return ("Bedroom_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.Blacksmith:
                return ("BlacksmithRoom_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.Pub:
                return ("Pub_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.Shop:
                return ("Shop_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.Restaurant:
                return ("Restaurant_01");

            case Inn.Network.API.Definitions.Types.LevelType.TrainingRoom:
                return ("TrainingRoom_01");
                
            case Inn.Network.API.Definitions.Types.LevelType.GameRoom:
                return ("GameRoom_01");
        }
        
        throw new Exception(string.Format("LevelType:{0} is not Inn level or implemented.", type.ToString()));
    }

    public static int CalculateCompleteEnhanceCost(TimeSpan remainTime)
    {
        // Charges one unit per started 300 seconds, rounded up: 300 s gives 1, 301 s gives 2, and
        // zero gives 0.
        return (int)System.Math.Ceiling(remainTime.TotalSeconds / 300.0);
    }

    public static int CalculateTargetHeroAdvanceCost(int advanceLevel)
    {
        return advanceLevel + 1;
    }

    public static int MaxProductCountWithStoreLevel(int storeLevel)
    {
        return 5;
    }

    /// <summary>
    /// work이 즉시 완료될 빛을 계산 함.
    /// </summary>
    /// <param name="type">이 타입에 따른 식이 다름.</param>
    /// <param name="leftTimeAsSeconds">남은 시간(초)</param>
    /// <param name="totalTimeAsSeconds">총 시간(초)</param>
    public static int GetImmediatelyCompleteGemCost(
        Inn.Network.API.Definitions.Types.WorkType type, int leftTimeAsSeconds, int totalTimeAsSeconds)
    {
        // Work types missing from the switch keep a maximum of 0, so their cost always drops to
        // the floor of 1.
        int nMaximum = 0;
        switch (type)
        {
            case Inn.Network.API.Definitions.Types.WorkType.Enhance:
                nMaximum = 400;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.GiantStone:
                nMaximum = 750;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.Reinforce:
                nMaximum = 500;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.EnhanceStone:
                nMaximum = 400;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.HeroSkill:
                nMaximum = 1300;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.Cooking:
                nMaximum = 350;
                break;
            case Inn.Network.API.Definitions.Types.WorkType.Alchemy:
                nMaximum = 750;
                break;
            default:
                break;
        }

        // The type's maximum is scaled by total/(total+5000), so longer jobs approach the full
        // maximum, and then by the fraction of time still left. For example, Enhance with 5000 s
        // total and 2500 s left gives 400 × 0.5 × 0.5 = 100. The floor of 1 is applied before the
        // int cast cuts off any fraction.
        return (int)Math.Max((nMaximum * ((float)(totalTimeAsSeconds) / (totalTimeAsSeconds + 5000)) * ((float)leftTimeAsSeconds / (float)totalTimeAsSeconds)), 1f);
    }


    /// <summary>
    /// now(현재 시간) 을 전달하면 해당 시간의 다음날 0시 0분 0초(UTC)를 반환
    /// </summary>
    public static UTCDateTime NextDailyMissionStartTime(UTCDateTime now)
    {
        // Rebuilding from year, month and day drops the time of day, so any moment in a day yields
        // midnight of the next day.
        return new UTCDateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1);
    }

    /// <summary>
    /// now(현재 시간)을 전달하면 다음 주 시작일 0시 0분 0초(UTC)를 반환 
    /// </summary>
    public static UTCDateTime NextWeeklyMissionStartTime(UTCDateTime now)
    {
        var currentTimeToWeekFirstDay = new UTCDateTime(now.Year, now.Month, now.Day, 0, 0, 0);
        // Adds 7 minus the numeric day of week to today's midnight. If Sunday is 0, as in
        // System.DayOfWeek, a weekday lands on the coming Sunday and a Sunday jumps a full seven
        // days ahead.
        return currentTimeToWeekFirstDay.AddDays(7 - (int)currentTimeToWeekFirstDay.DayOfWeek);
    }

    public static bool IsEmptyOrNoneString(string data)
    {
        // Null, empty and "none" in any letter case all count as no value;
        // GetBossAndNormalMonsterCount relies on this to skip unused monster slots.
        return string.IsNullOrEmpty(data) || (string.Compare(data.ToLower(), "none", true) == 0);
    }

    /// <summary>
    /// Every mission type listed below keeps its current progress after a clear, and any other type
    /// restarts from 0.
    /// </summary>
    public static int RemainMissionCountAfterClear(
        Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes missionType, int currentValue)
    {
        switch (missionType)
        {
            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.InnRankUpgrade:
                return currentValue;
                    
            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.InnLevelUpgrade:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroes:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan30:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan50:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan70:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan90:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan100:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.DiscardHeroes:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.Explore:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.ItemEnhance:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.ItemReinforce:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.LevelUpHeroesGreaterThan60:
                return currentValue;

            case Inn.Network.API.Definitions.Spec.QuestSpec.MissionTypes.ItemCraft:
                return currentValue;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Counts monsters across all waves of the stage's wave group. It returns bosses as Key and
    /// normal foes as Value, and a name that repeats is counted each time it appears.
    /// </summary>
    public static KeyValuePair<int, int> GetBossAndNormalMonsterCount(Inn.Network.API.Definitions.Spec.Battle.Stage.StageSpec stageSpec)
    {
        var waveDataList = GameInstance.Instance.WaveSpec.GetWaveData(stageSpec.WaveGroupName);
        var bossCount = 0;
        var normalFoeCount = 0;

        for (var waveIndex = 0; waveIndex < waveDataList.Count; waveIndex++)
        {
            var waveData = waveDataList[waveIndex];
            var spawnMonsterNames = waveData.SpawnMonsterNames;
            for (var monsterIndex = 0; monsterIndex < spawnMonsterNames.Count; monsterIndex++)
            {
                var monsterName = spawnMonsterNames[monsterIndex];
                if (IsEmptyOrNoneString(monsterName)) continue;

                var monsterSpec = GameInstance.Instance.HeroSpec.FindByName(monsterName);
                // Bosses are counted before the foe-type test, so a boss is never also counted as
                // normal. A non-boss of any other foe type lands in neither count.
                if(monsterSpec.IsBoss)
                {
                    bossCount++;
                    continue;
                }

                if(monsterSpec.BaseFoeType == Inn.Network.API.Definitions.Types.ActorFoeType.Normal)
                {
                    normalFoeCount++;
                }
            }
        }

        return new KeyValuePair<int, int>(bossCount, normalFoeCount);
    }

    public static bool TryGetAccelateTime(int itemIndex, out int accelateTimeSec)
    {
        accelateTimeSec = 0;
        var itemSpec = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemIndex);

        if (itemSpec == null)
        {
            return false;
        }

        return false;
    }

    public static int CalculateMileageRewardForMercenaryTrade(Inn.Network.API.Definitions.Types.HeroGrade grade)
    {
        // The factor doubles with each grade, from 1 at Grade0 to 256 at Grade8, so Grade3 pays
        // 800. A grade outside the switch keeps 0 and pays nothing.
        int factor = 0;
        switch (grade)
        {
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade0:
                factor = 1;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade1:
                factor = 2;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade2:
                factor = 4;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade3:
                factor = 8;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade4:
                factor = 16;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade5:
                factor = 32;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade6:
                factor = 64;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade7:
                factor = 128;
                break;
            case Inn.Network.API.Definitions.Types.HeroGrade.Grade8:
                factor = 256;
                break;
            default:
                break;
        }
        
        return 100 * factor;
    }
    
    public static int CalculateMercenaryTradeAdditionalRewardCountMultiplier(Inn.Network.API.Definitions.Types.HeroGrade grade)
    {
        // Uses the enum's numeric value plus one, so the multiplier follows how HeroGrade values
        // are numbered.
        return (int)grade + 1;
    }    
    
    public static UTCDateTime DailyReceiptProductServiceEndTime(UTCDateTime startedTime, Inn.Network.API.Definitions.Spec.CashShopSpec productSpec)
    {
        // Counts whole days from midnight of the start day. A product started at any hour of day D
        // with NumberOfSupply 30 ends at midnight of day D + 30.
        return new UTCDateTime(startedTime.Year, startedTime.Month, startedTime.Day, 0, 0, 0).AddDays(productSpec.NumberOfSupply);
    }    
    
    public static UTCDateTime NextDailyReceiptProductServiceTime(UTCDateTime lastReceivedTime)
    {
        // The next receipt opens at midnight after the day of the last receipt, however late in
        // that day it was taken.
        return new UTCDateTime(lastReceivedTime.Year, lastReceivedTime.Month, lastReceivedTime.Day, 0, 0, 0).AddDays(1);
    }

    public static float StatGrowthFactor(int heroCurrLevel, int maxLevel)
    {
        // Raises level progress on a 0 to 1 scale to the power 1.15. Level 1 gives 0, maxLevel
        // gives 1, and level 50 of 99 gives (49/98)^1.15 ≈ 0.45, slightly below linear.
        return (float)System.Math.Pow((heroCurrLevel - 1) / (float)(maxLevel - 1), 1.15f);
    }

    public static int DiscountedCost(int originalCost, float discountRate)
    {
        // The rate is a fraction, not a percent, and the result is floored: 999 at 0.15 gives
        // 849.15, returned as 849.
        return System.Convert.ToInt32(System.Math.Floor(originalCost * (1.0f - discountRate)));
    }

    /// <summary>
    /// Decides whether a cash shop package can be bought now, using a table of last purchase times
    /// keyed by product index. Non-package products return false.
    /// </summary>
    public static bool PackageProductEnable(int uniqueIndex, Dictionary<int, UTCDateTime> table)
    {
        var cashShopSpec = GameInstance.Instance.CashShopSpecManager.GetCashShopSpecByIndex(uniqueIndex);

        if(cashShopSpec.ProductType != Inn.Network.API.Definitions.Spec.CashShopProductType.Package)
        {
            return false;
        }

        // A package with no recorded purchase is available whatever its interval.
        if (table.ContainsKey(uniqueIndex))
        {
            // Time elapsed since the recorded purchase, used by the Daily and Weekly limits.
            var differenceSpan = UTCDateTime.Now - table[uniqueIndex];

            switch (cashShopSpec.PurchaseDuration)
            {
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.Unlimited:
                    return true;
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.Daily:
                    if (differenceSpan.TotalDays < 1)
                    {
                        return false;
                    }
                    break;
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.Weekly:
                    if (differenceSpan.TotalDays < 7)
                    {
                        return false;
                    }
                    break;
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.Monthly:
                    // The Monthly and Yearly limits compare calendar fields of the purchase time
                    // and now, not elapsed time.
                    if (table[uniqueIndex].Month == UTCDateTime.Now.Month)
                    {
                        return false;
                    }
                    break;
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.Yearly:
                    if (table[uniqueIndex].Year == UTCDateTime.Now.Year)
                    {
                        return false;
                    }
                    break;
                case Inn.Network.API.Definitions.Spec.CashShopPackageInterval.OneTime:
                    // A OneTime package is blocked once any purchase is recorded. An interval
                    // value outside the switch falls through to true.
                    return false;
            }
        }

        return true;
    }

    public static int CalculateEffectiveDurationByMastery(int baseTimeSeconds, int requiredMastery, int realMastery, int partyMemberCount, int maxPartyMemberCount)
    {
        float calculatedMasteryValue;

        // Meeting the requirement shortens the time by required/real: a base of 1000 s with
        // required 50 and real 100 gives 500 s.
        if(realMastery >= requiredMastery)
        {
            calculatedMasteryValue = 1;
        }
        else
        {
            if(partyMemberCount < maxPartyMemberCount)
            {
                // When mastery falls short and the party is not full, the base time is returned
                // unscaled and uncapped.
                return baseTimeSeconds;
            }
            else
            {
                calculatedMasteryValue = 2.0f;
            }
        }
        // Returns 1 when mastery is met, so the met case is just the plain ratio.
        float t = GetLaborTimeConstantTOfNotEnoughMastery(realMastery, requiredMastery);

        // Full-party example: required 100 and real 95 give (100/95)^2 × 2 ≈ 2.216, so a 1000 s
        // base becomes 2216 s after truncation.
        var factor = System.Math.Pow((float)requiredMastery / realMastery, calculatedMasteryValue) * t;
        var temp = System.Math.Truncate((float)baseTimeSeconds * factor);

        // Caps the result at 359999 seconds, one second under 100 hours. This also catches the
        // infinite factor that a real mastery of 0 gives against a positive requirement.
        if(temp > 359999)
        {
            temp = 359999;
        }

        baseTimeSeconds = System.Convert.ToInt32(temp);

        return baseTimeSeconds;
    }

    private static float GetLaborTimeConstantTOfNotEnoughMastery(int realMastery, int requiredMastery)
    {
        if(realMastery >= requiredMastery)
        {
            return 1.0f;
        }

        // Shortfall as a fraction of the requirement. Real 95 against 100 is 0.05 and gives 2, a
        // shortfall up to 0.2 gives 4, and anything larger gives 10.
        float diffToRatio = 1.0f - (realMastery / (float)requiredMastery);

        if(diffToRatio <= 0.1f)
        {
            return 2.0f;
        }
        else if(diffToRatio <= 0.2f)
        {
            return 4.0f;
        }

        return 10.0f;
    }

    public static int RoundedPercentageValue(double value)
    {
        var ivalue = (int)value;
        // Truncates to int, then rounds to the nearest 10 with halves going up: 44.9 becomes 40
        // and 45 becomes 50.
        return ((ivalue + 5) / 10) * 10;
    }

    public static Inn.Network.API.Definitions.ItemGen.ClassType GetHeroClassFromStoneType(Inn.Network.API.Definitions.Spec.PackageProductType type)
    {
        switch(type)
        {
            case Inn.Network.API.Definitions.Spec.PackageProductType.VampireHeroClassStone:
                return Inn.Network.API.Definitions.ItemGen.ClassType.Vampire;
            case Inn.Network.API.Definitions.Spec.PackageProductType.WarriorHeroClassStone:
                return Inn.Network.API.Definitions.ItemGen.ClassType.Warrior;
            case Inn.Network.API.Definitions.Spec.PackageProductType.WizardHeroClassStone:
                return Inn.Network.API.Definitions.ItemGen.ClassType.Wizard;
            case Inn.Network.API.Definitions.Spec.PackageProductType.EliteWarriorHeroClassStone:
                return Inn.Network.API.Definitions.ItemGen.ClassType.EliteWarrior;
            case Inn.Network.API.Definitions.Spec.PackageProductType.PriestHeroClassStone:
                return Inn.Network.API.Definitions.ItemGen.ClassType.Priest;
        }

        // Any package type not in the switch, including non-stone products, maps to ClassType.God.
        return Inn.Network.API.Definitions.ItemGen.ClassType.God;
    }

    public static float CalculateItemMainValue(Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec spec, int reinforceLevel, Inn.Network.API.Definitions.Types.ItemInnerGrade innerGrade)
    {
        // Armor and weapons grow with reinforce level and the inner-grade factor. Every other
        // category returns its base value unchanged.
        if (spec.ItemCategory == Inn.Network.API.Definitions.ItemGen.ItemCategory.Armor || spec.ItemCategory == Inn.Network.API.Definitions.ItemGen.ItemCategory.Weapon)
        {
            var factor = GameInstance.Instance.ItemGenSpec.GetMainValueFactor(innerGrade);
            var temp = (spec.MainValueBase + spec.MainValueGrowth * reinforceLevel) * factor;

            // When the base value is a whole number, the scaled value is truncated. For example,
            // base 10, growth 1.5, level 3 and factor 1.1 give 14.5 × 1.1 = 15.95, returned as 15.
            if (spec.MainValueBase == (int)(spec.MainValueBase))
            {
                return (int)temp;
            }

            return temp;
        }
        else
        {
            return spec.MainValueBase;
        }
    }

    public static int MasteryPoint(int curPoint, int increaseValue, string heroUniqueName, Inn.Network.API.Definitions.Types.HeroMasteryType masteryType)
    {
        var spec = GameInstance.Instance.HeroSpec.FindByName(heroUniqueName);
        // Adds increaseValue and clamps the sum at this hero's maximum for the given mastery type,
        // read from its hero spec. There is no lower clamp.
        switch (masteryType)
        {
            case Inn.Network.API.Definitions.Types.HeroMasteryType.Alchemy:
                if (curPoint + increaseValue > spec.AlchemyMax)
                    return spec.AlchemyMax;
                else
                    return curPoint + increaseValue;
            case Inn.Network.API.Definitions.Types.HeroMasteryType.Cook:
                if (curPoint + increaseValue > spec.CookMax)
                    return spec.CookMax;
                else
                    return curPoint + increaseValue;
            case Inn.Network.API.Definitions.Types.HeroMasteryType.Exploration:
                if (curPoint + increaseValue > spec.ExplorationMax)
                    return spec.ExplorationMax;
                else
                    return curPoint + increaseValue;
            case Inn.Network.API.Definitions.Types.HeroMasteryType.Blacksmith:
                if (curPoint + increaseValue > spec.BlacksmithMax)
                    return spec.BlacksmithMax;
                else
                    return curPoint + increaseValue;
            case Inn.Network.API.Definitions.Types.HeroMasteryType.Build:
                if (curPoint + increaseValue > spec.BuildMax)
                    return spec.BuildMax;
                else
                    return curPoint + increaseValue;
        }

        // Mastery types outside the switch return 0 rather than curPoint.
        return 0;
    }

    public static int TradeHeroRewardHonorPoint(Inn.Network.API.Definitions.Spec.MercenaryBrokerSpec tradeSpec, Inn.Network.API.Definitions.Types.HeroGrade heroGrade, int heroLevel)
    {
        // The divisor defaults to 1 and takes the value of whichever condition is
        // Level_ArenaScore. If both conditions are, Condition2 wins because it is checked last.
        float divisor = 1.0f;

        if (tradeSpec.Condition1 == Inn.Network.API.Definitions.Types.MercenaryConditionType.Level_ArenaScore)
        {
            divisor = tradeSpec.ConditionValue1;
        }

        if (tradeSpec.Condition2 == Inn.Network.API.Definitions.Types.MercenaryConditionType.Level_ArenaScore)
        {
            divisor = tradeSpec.ConditionValue2;
        }

        // The reward is HonorPoint × (1 + BonusFactor × (0.1 × grade ratio + 0.3 × level ratio)).
        // The grade ratio runs from the spec's grade to Grade5, the level ratio runs from the
        // divisor to 100, and both Pow calls use exponent 1. For example, HonorPoint 100,
        // BonusFactor 1 and both ratios at 0.5 give 100 × 1.2 = 120, truncated to int.
        return (int)(tradeSpec.HonorPoint * (1 + tradeSpec.BonusFactor * (0.1f * System.Math.Pow(((int)heroGrade - (int)tradeSpec.Grade) / ((float)Inn.Network.API.Definitions.Types.HeroGrade.Grade5 - (int)tradeSpec.Grade), 1f) + 0.3f * System.Math.Pow((heroLevel - divisor) / (100 - divisor), 1f))));
    }

    /// <summary>
    /// 승리한 경우
    /// </summary>
    /// <param name="myScore">내 점수</param>
    /// <param name="enemyScore">상대방 점수</param>
    public static int HonorArenaVictoryRewardPoint(int myScore, int enemyScore)
    {
        // A win counts as an actual score of 1, so the change is positive.
        int vValue = 1;
        int resultPoint = GetWinningOrDefeatingResultPoint(myScore, enemyScore, vValue);

        return resultPoint;
    }

    /// <summary>
    /// 패배한 경우
    /// </summary>
    /// <param name="myScore">내 점수</param>
    /// <param name="enemyScore">상대방 점수</param>
    public static int HonorArenaDefeatedRewardPoint(int myScore, int enemyScore)
    {
        // A loss counts as an actual score of 0, so the change is never positive.
        int vValue = 0;
        int resultPoint = GetWinningOrDefeatingResultPoint(myScore, enemyScore, vValue);

        return resultPoint;
    }


    // 승리하거나 패배한 경우 획득점수 계산 
    private static int GetWinningOrDefeatingResultPoint(int myScore, int enemyScore, int vValue)
    {
        double EloR;
        EloR = 1 / (1 + Math.Pow(10, (enemyScore - myScore) / 400.0));     //점수 차이 factor

        double AEloK;
        int v = Math.Abs(myScore - enemyScore);
        if (v < 300)
        {
            // Score gaps under 300 use 300, which keeps K at 30 or more.
            AEloK = 300;
        }
        else
        {
            AEloK = v;
        }
        AEloK = AEloK / 10.0;                                          //point factor

        double result;
        result = AEloK * (vValue - EloR);                              //획득점수 계산

        // Equal scores give EloR 0.5 and K 30, so a win is +15 and a loss -15. A score of 1600
        // against 1200 gives EloR ≈ 0.909 and K 40, so a win is about +4 and a loss -36.
        // Convert.ToInt32 rounds to nearest, with ties to even.
        return Convert.ToInt32(result);
    }

    /// <summary>
    /// Returns UTCDateTime.MinValue when eventInfo is null, when that event's sub-info is null, or
    /// when the type is not covered.
    /// </summary>
    public static UTCDateTime EventEndTime(EventInfo eventInfo, LimitedEventType eventType)
    {
        if (eventInfo == null)
        {
            return UTCDateTime.MinValue;
        }

        switch (eventType)
        {
            case LimitedEventType.HeroMaxLevel:
                if (eventInfo.HeroMaxLevelEventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.HeroMaxLevelEventInfo.GMTEndTime;

            case LimitedEventType.ImmortalHeroGacha:
                if (eventInfo.HonorHeroGachaEventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.HonorHeroGachaEventInfo.GMTEndTime;

            case LimitedEventType.GuerrillaExpx2:
                if (eventInfo.GuerrillaExpx2EventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.GuerrillaExpx2EventInfo.GMTEndTime;

            case LimitedEventType.GuerrillaGoldx2:
                if (eventInfo.GuerrillaGoldx2EventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.GuerrillaGoldx2EventInfo.GMTEndTime;

            case LimitedEventType.ItemCollect:
                if (eventInfo.ItemCollectEventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.ItemCollectEventInfo.GMTEndTime;

            case LimitedEventType.NewHeroGacha:
                if (eventInfo.NewHeroGachaEventInfo == null)
                {
                    return UTCDateTime.MinValue;
                }

                return eventInfo.NewHeroGachaEventInfo.GMTEndTime;
            
            default:
                return UTCDateTime.MinValue;
        }
    }

    /// <summary>
    /// Event types without a case are never active.
    /// </summary>
    public static bool IsEventActivated(EventInfo eventInfo,LimitedEventType eventType)
    {
        switch (eventType)
        {
            case LimitedEventType.HeroMaxLevel:
                return IsHeroMaxLevelEvent(eventInfo);

            case LimitedEventType.ImmortalHeroGacha:
                return IsHonorHeroGachaEvent(eventInfo);

            case LimitedEventType.GuerrillaExpx2:
                return IsGuerrillaExpEvent(eventInfo);

            case LimitedEventType.GuerrillaGoldx2:
                return IsGuerrillaGoldEvent(eventInfo);

            case LimitedEventType.ItemCollect:
                return IsItemCollectEvent(eventInfo);

            case LimitedEventType.NewHeroGacha:
                return IsNewHeroGachaEvent(eventInfo);

            default:
                return false;
        }
    }

    private static bool IsHonorHeroGachaEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }


        if (eventInfo.HonorHeroGachaEventInfo == null)
        {
            return false;
        }

        // The end time is inclusive, so an event flagged IsEvent is still active at exactly
        // GMTEndTime; the other five checks follow the same rule.
        return eventInfo.HonorHeroGachaEventInfo.IsEvent && UTCDateTime.Now <= eventInfo.HonorHeroGachaEventInfo.GMTEndTime;
    }
    private static bool IsNewHeroGachaEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }


        if (eventInfo.NewHeroGachaEventInfo == null)
        {
            return false;
        }

        return eventInfo.NewHeroGachaEventInfo.IsEvent && UTCDateTime.Now <= eventInfo.NewHeroGachaEventInfo.GMTEndTime;
    }
    private static bool IsGuerrillaExpEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }

        if (eventInfo.GuerrillaExpx2EventInfo == null)
        {
            return false;
        }

        return eventInfo.GuerrillaExpx2EventInfo.IsEvent && UTCDateTime.Now <= eventInfo.GuerrillaExpx2EventInfo.GMTEndTime;
    }
    private static bool IsGuerrillaGoldEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }

        if (eventInfo.GuerrillaGoldx2EventInfo == null)
        {
            return false;
        }

        return eventInfo.GuerrillaGoldx2EventInfo.IsEvent && UTCDateTime.Now <= eventInfo.GuerrillaGoldx2EventInfo.GMTEndTime;
    }
    private static bool IsItemCollectEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }


        if (eventInfo.ItemCollectEventInfo == null)
        {
            return false;
        }

        return eventInfo.ItemCollectEventInfo.IsEvent && UTCDateTime.Now <= eventInfo.ItemCollectEventInfo.GMTEndTime;
    }
    private static bool IsHeroMaxLevelEvent(EventInfo eventInfo)
    {
        if (eventInfo == null)
        {
            return false;
        }


        if (eventInfo.HeroMaxLevelEventInfo == null)
        {
            return false;
        }

        return eventInfo.HeroMaxLevelEventInfo.IsEvent && UTCDateTime.Now <= eventInfo.HeroMaxLevelEventInfo.GMTEndTime;
    }
}
