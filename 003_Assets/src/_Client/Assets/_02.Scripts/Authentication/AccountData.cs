/*
 * Holds the client-side copy of one account's currencies, stamina, inventory sizes, party, honor
 * arena and event data, filled in one pass by InitAccountData from the server's AccountInfo. The
 * adding methods reject negative amounts, and the Use/Remove methods for gold, gems, mileage,
 * advent points, stamina and friendship points throw rather than go below zero; several of them
 * also feed the mission manager. AddPlayerExp walks the level thresholds and raises the static
 * AccountLevelUp delegate, which the constructor points at LevelUpEvent. The last level whose
 * level-up was shown is kept per user in a small JSON file under the persistent data path, loaded
 * on demand and rewritten on each update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets._02.Scripts.AttendCheck;
using Assets._02.Scripts.Data;
using Assets._02.Scripts.Friend;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;
using UnityEngine;
using Debug = UnityEngine.Debug;
using cliTime = gartaVel.Engine.Time;

public class AccountData
{
    public bool IsInnCustomizeActivated;
    private string userName;
    private LanguageType accountLanguageType;
    public int DebugCashBuyCount = 0;

    public cliTime.UTCDateTime GameStartTime;
    public long PlayTimeInS;

    public string AccessToken { get; set; }

    public string PrivateID { get; private set; }

    public long UserID { get; private set; }

    /// <summary>
    /// Every assignment, including the one in InitAccountData, pushes the name to
    /// MainTopPanel.Instance, so that panel has to be reachable whenever the name is set.
    /// </summary>
    public string UserName
    {
        get { return userName; }
        set
        {
            userName = value;
            MainTopPanel.Instance.SetAccountName(userName);
        }
    }

    /// <summary>
    /// Setting the language reloads the constant-string table for it, but only once
    /// ConstStringDataSpecManager exists; before that, only the field changes.
    /// </summary>
    public LanguageType AccountLang
    {
        get { return accountLanguageType; }
        set
        {
            accountLanguageType = value;
            if (GameInstance.Instance.ConstStringDataSpecManager != null)
            {
                GameInstance.Instance.ConstStringDataSpecManager.Reload(accountLanguageType);
            }
        }
    }

    public int AccountLevel { get; set; }
    
    public long AccountExp { get; set; }
    
    public long GoldCount { get; private set; }

    public long Mileage { get; private set; }

    public long FriendshipPoint { get; private set; }

    public long GemCount { get; private set; }

    public long AdventPoint { get; private set; }

    public int Stamina { get; private set; }

    public int EquipItemInventorySize { get; set; }

    public int MiscItemInventorySize { get; set; }
    
    public int HeroInventorySize { get; set; }

    public int PartyMaxCount { get; set; }

    public int RemainAdsRebirthCount { get; set; }

    public int RemainAdsCount { get; set; }

    public cliTime.UTCDateTime AdsResetTime { get; set; }

    public cliTime.UTCDateTime APIKeyTimeStamp;

    public string APIKey;
    public int HonorArenaSeasonIndoexOfMascotCharacter { get; private set; }

    /// <summary>
    /// Apart from InitAccountData, this is the only way to change the free matching-list refresh
    /// count and its refill time, because both setters are private; the two are always replaced
    /// together.
    /// </summary>
    public void SetHonorArenaFreeRefreshCountInfo(int count, cliTime.UTCDateTime nextTime)
    {
        this.HonorArenaFreeMatchingListRefreshCount = count;
        this.HonorArenaNextFreeMatchingListRefreshCountRefillTime = nextTime;
    }

    public string HonorArenaSuperGrandSlamRunePrefix { get; private set; }
    public int HonorArenaSuperGrandSlamRuneUniqueIndex { get; private set; }
    public int HonorArenaSuperGrandSlamSeasonIndex { get; private set; }
    public cliTime.UTCDateTime HonorArenaSuperGrandSlamRuneSaleEndTime { get; private set; }
    public bool HasNewHonorArenaSuperGrandSlamRune { get; private set; }

    public string HonorArenaWinnerMascotCharacterUniqueName { get; private set; }
    public string HonorArenaWinnerName { get; private set; }

    public HeroSortingType HeroSortingMethod;
    public EquipSortingType ItemSortingMethod;

    public Assets._02.Scripts.Data.StaminaSyncronizer StaminaSyncronizer;

    public DailyReceiptProductServiceManager DailyReceiptProductServiceManager;

    public Dictionary<int, FreePurchaseHistoryInfo> FreePurchaseHistory { get; private set; } //<아이템ID, 구매기록>

    public Dictionary<long, AccountMascotInfo> AccountMascotUnlockState { get; set; }

    public AccountMascotInfo AccountMascot { get; set; }

    public Dictionary<long, PartyInfo> PartyInfo { get; set; }

    public List<string> CollectedHeroSet;
    public List<string> MaxLevelHeroSet;

    public HeroLaborEventParty CookParty;
    public HeroLaborEventParty ItemModifyParty;
    public HeroLaborEventParty AlchemyParty;

    public cliTime.UTCDateTime StaminaNextSupplyTime { get; set; }

    public Dictionary<long, HeroLaborEventParty> FloorReinforceLaborParties;

    public Dictionary<long, FloorReinforceStatusInfo> FloorReinforceStatus { get; set; }

    public AttendCheckSyncronizer AttendCheckSyncronizer { get; private set; }

    public Dictionary<int, cliTime.UTCDateTime> PackageProductPurchaseTime;

    public FriendSyncronizer FriendSyncronizer { get; private set; }

    public cliTime.UTCDateTime HonorArenaNextFreeMatchingListRefreshCountRefillTime { get; private set; }
    public int HonorArenaFreeMatchingListRefreshCount { get; private set; }

    public bool IsExplorationTutoCleared;
    public bool IsHonorShopTutoCleared;
    public bool IsShopTutoCleared;

    public EventInfo EventInfo;

    public Dictionary<BoostWorkType, List<cliTime.UTCDateTime>> BoostTimeController;

    public int HeroMaxLevelCount;

    public int HeroMaxLevelCountLastReward;

    public List<int> CollectEventReceivedRewards;

    /// <summary>
    /// Hooks LevelUpEvent to the static AccountLevelUp delegate, so each level raised by
    /// AddPlayerExp shows the level-up message, refreshes the mailbox and updates the level
    /// mission.
    /// </summary>
    public AccountData()
    {
        EventProcedure.AccountLevelUp += LevelUpEvent;
    }

    /// <summary>
    /// Runs once per level gained and receives the new level. The LevelUp mission is set to that
    /// level rather than incremented, so gaining two levels in one call ends with the higher one.
    /// </summary>
    private void LevelUpEvent(int newLevel)
    {
        UiSysMsgLevelUp.CreateAndPushMessage(newLevel);
        GameInstance.Instance.PlayerData.MailBox.UpdateNow();

        var missionManager = GameInstance.Instance.PlayerData.MissionManager;
        missionManager.SetMissionValue(QuestSpec.MissionTypes.LevelUp, newLevel);
    }

    /// <summary>
    /// Assigns every field from the server's AccountInfo and creates new stamina, friend and
    /// attendance synchronizers. Calling it again replaces those objects rather than keeping their
    /// earlier state.
    /// </summary>
    public void InitAccountData(AccountInfo info)
    {
        PrivateID = info.accountId;
        UserID = info.userId;
        UserName = info.name;
        AccountLevel = info.level;
        Stamina = info.stamina;
        StaminaNextSupplyTime = info.stamina_next_supply_time;
        // The next stamina supply time is pushed two seconds past the server's value; for example,
        // 12:00:00 from the server is stored as 12:00:02.
        StaminaNextSupplyTime = StaminaNextSupplyTime.AddSeconds(2);
        AccountExp = info.exp;
        GoldCount = info.gold;
        GemCount = info.cash;
        Mileage = info.mileage;
        FriendshipPoint = info.friendshippoint;
        AdventPoint = info.adventpoint;
        EquipItemInventorySize = info.invensizeequip;
        MiscItemInventorySize = info.invensizematerial;
        HeroInventorySize = info.invenSizeHero;
        PartyMaxCount = info.maxpartysize;
        FreePurchaseHistory = info.FreePurchaseHistory;
        FloorReinforceStatus = info.FloorReinforceStatus;
        RemainAdsRebirthCount = info.remainAdsRebirthCount;
        RemainAdsCount = info.remainAdsCount;
        AdsResetTime = info.adsResetTime;
        IsExplorationTutoCleared = info.IsExplorationTutoCleared;
        IsHonorShopTutoCleared = info.IsHonorShopTutoCleared;
        IsShopTutoCleared = info.IsShopTutoCleared;


        // Built after the stamina fields above are assigned, and given this instance.
        StaminaSyncronizer = new StaminaSyncronizer(this);
        FriendSyncronizer = new FriendSyncronizer();  
        AttendCheckSyncronizer = new AttendCheckSyncronizer();

        AccountMascotUnlockState = info.AccountMascotUnlockState;
        AccountMascot = info.AccountMascot;
        PartyInfo = info.PartyInfo;
        PackageProductPurchaseTime = info.PackageProductPurchaseTime;
        BoostTimeController = info.BoostTimeController;

        DailyReceiptProductServiceManager = new DailyReceiptProductServiceManager(info);

        // Enum.Parse throws on a null or unknown name, and the empty catch swallows it, leaving
        // the earlier sorting values (the enum defaults on a first call). If the hero name fails,
        // the item line is skipped as well.
        try
        {
            HeroSortingMethod = (HeroSortingType)Enum.Parse(typeof(HeroSortingType), info.sortingmethodhero);
            ItemSortingMethod = (EquipSortingType)Enum.Parse(typeof(EquipSortingType), info.sortingmethoditem);
        }
        catch (Exception)
        {
        }

        CollectedHeroSet = info.CollectedHeroSet;
        MaxLevelHeroSet = info.MaxLevelHeroSet;

        // Play time is counted from this client session: the start time comes from TimeManager now
        // and the counter restarts at 0, instead of coming from the server.
        DebugCashBuyCount = 0;

        GameStartTime = TimeManager.Now();
        PlayTimeInS = 0;

        EventInfo = info.EventInfo;

        HeroMaxLevelCount = info.HeroMaxLevelCount;
        HeroMaxLevelCountLastReward = info.HeroMaxLevelCountLastReward;
        CollectEventReceivedRewards = info.CollectEventReceivedRewards;

        HonorArenaNextFreeMatchingListRefreshCountRefillTime = info.HonorArenaNextFreeMatchingListRefreshCountRefillTime;
        HonorArenaFreeMatchingListRefreshCount = info.HonorArenaFreeMatchingListRefreshCount;
        HonorArenaSeasonIndoexOfMascotCharacter = info.HonorArenaSeasonIndoexOfMascotCharacter;

        HonorArenaSuperGrandSlamRunePrefix = info.HonorArenaSuperGrandSlamRunePrefix;
        HonorArenaSuperGrandSlamRuneUniqueIndex = info.HonorArenaSuperGrandSlamRuneUniqueIndex;
        HonorArenaSuperGrandSlamSeasonIndex = info.HonorArenaSuperGrandSlamSeasonIndex;
        HonorArenaSuperGrandSlamRuneSaleEndTime = info.HonorArenaSuperGrandSlamRuneSaleEndTime;
        HasNewHonorArenaSuperGrandSlamRune = info.HasNewHonorArenaSuperGrandSlamRune;

        HonorArenaWinnerMascotCharacterUniqueName = info.HonorArenaWinnerMascotCharacterUniqueName;
        HonorArenaWinnerName = info.HonorArenaWinnerName;
    }

    /// <summary>
    /// Adds experience and levels up as many times as the total allows, returning every threshold
    /// checked, including the one not reached. Example: level 3 with 50 exp adds 200, and the
    /// thresholds are 100 at level 3 and 300 at level 4. 250 ≥ 100 leaves 150 and raises level 4;
    /// then 150 &lt; 300 stops the loop. The result is [100, 300] with AccountExp 150.
    /// </summary>
    public List<long> AddPlayerExp(int add)
    {
        var levelupRequiredExps = new List<long>();
        long exp = AccountExp + add;
        while (true)
        {
            // Checked before each threshold, so at the max level no threshold is added and extra
            // experience simply accumulates in AccountExp.
            if (AccountLevel >= GameInstance.Instance.PlayerLevelSpec.MaxLevel) break;
            long maxExp = AccountProcedure.GetMaxExp(AccountLevel);
            levelupRequiredExps.Add(maxExp);
            if (exp >= maxExp)
            {
                exp -= maxExp;
                // The level is incremented before the delegate runs, so handlers see the new level
                // both in the argument and in AccountLevel.
                EventProcedure.AccountLevelUp(++AccountLevel);
                GameInstance.Instance.PlayerData.MainQuestDataManager.CheckNewMainQuest();
            }
            else break;
        }
        AccountExp = exp;
        return levelupRequiredExps;
    }

    /// <summary>
    /// Negative amounts throw; any other amount is added and also counted toward the
    /// AcquireResource mission.
    /// </summary>
    public void AddGold(int gold)
    {
        if (gold < 0) throw new Exception("Adding value can not be negative number.");
        GoldCount += gold;
        GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.AcquireResource, gold);
    }

    /// <summary>
    /// A cost equal to the balance leaves exactly 0; a larger or negative cost throws, and the
    /// balance stays unchanged.
    /// </summary>
    public void UseGold(int cost)
    {
        if (cost < 0) throw new Exception("Using value can not be negative number.");
        if (GoldCount < cost) throw new Exception("Using value is bigger than player's.");
        GoldCount -= cost;
    }

    public void ClearGold()
    {
        GoldCount = 0;
    }

    /// <summary>
    /// Overwrites the gem balance with an absolute value, unlike AddGem, which adds to it; negative
    /// values throw.
    /// </summary>
    public void SetGem(long gem)
    {
        if (gem < 0) throw new Exception("Adding value can not be negative number.");
        GemCount = gem;
    }
    public void AddGem(int gem)
    {
        if (gem < 0) throw new Exception("Adding value can not be negative number.");
        GemCount += gem;
    }

    public void UseGem(int cost)
    {
        if (cost < 0) throw new Exception("Using value can not be negative number.");
        if (GemCount < cost) throw new Exception("Using value is bigger than player's.");
        GemCount -= cost;
    }

    public void ClearGem()
    {
        GemCount = 0;
    }

    /// <summary>
    /// Besides raising the balance, the amount counts toward the AcquireMileage mission.
    /// </summary>
    public void AddMileage(int point)
    {
        if (point < 0) throw new Exception("Adding value can not be negative number.");
        Mileage += point;
        GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.AcquireMileage, point);
    }

    /// <summary>
    /// 획득 
    /// </summary>
    public void AddFriendshipPoint(int point)
    {
        // These points live in FriendSyncronizer's data, not in the FriendshipPoint property, so
        // InitAccountData has to run first. The total is capped at 1000: 950 plus 80 gives 1000,
        // while 900 plus 80 gives 980.
        if (point < 0) throw new Exception("Adding value can not be negative number.");
        if (FriendSyncronizer.FriendSystemData.FriendShipPoint + point > 1000L)
        {
            FriendSyncronizer.FriendSystemData.FriendShipPoint = 1000L;
        }
        else
        {
            FriendSyncronizer.FriendSystemData.FriendShipPoint += point;
        }

        // The timestamp is refreshed on every call, even when the cap left the total unchanged.
        FriendSyncronizer.FriendSystemData.FriendShipPointTimeStamp = TimeManager.Now();
    }

    public void AddAdventPoint(int point)
    {
        if (point < 0) throw new Exception("Adding value can not be negative number.");
        AdventPoint += point;
    }

    /// <summary>
    /// Throws on a negative amount or one larger than the current advent points, so the balance
    /// stays at or above 0.
    /// </summary>
    public void RemoveAdventPoint(int point)
    {
        if (point < 0) throw new Exception("Using value can not be negative number.");
        if (AdventPoint < point) throw new Exception("Removing value is bigger than player's.");
        AdventPoint -= point;
    }

    public void UseMileage(int point)
    {
        if (point < 0) throw new Exception("Using value can not be negative number.");
        if (Mileage < point) throw new Exception("Using value is bigger than player's.");
        Mileage -= point;
    }

    /// <summary>
    /// Sets stamina from an outside value, clamping negatives to 0 but not capping it at the level
    /// maximum.
    /// </summary>
    public void UpdateStamina(int value)
    {
        Stamina = Math.Max(0, value);
    }

    /// <summary>
    /// If stamina is at or above the level maximum before spending, regeneration restarts, with the
    /// next supply five minutes from now; below the maximum, the existing timer is kept. Example:
    /// max 50, stamina 50, use 10 gives stamina 40 and a supply time of now plus 5 minutes. The
    /// level is read through GameInstance's AccountData, not this object.
    /// </summary>
    public void UseStamina(int value)
    {
        if (value < 0) throw new Exception("Using value can not be negative number.");
        if (Stamina < value) throw new Exception("Using value is bigger than player's.");
        int accountLv = GameInstance.Instance.PlayerData.AccountData.AccountLevel;
        PlayerLevelSpec lvSpec = GameInstance.Instance.PlayerLevelSpec.GetPlayerLevelSpec(accountLv);
        int maxStamina = lvSpec.MaxStamina;
        if (Stamina >= maxStamina)
            StaminaNextSupplyTime = TimeManager.Now().AddMinutes(5);
        Stamina = Math.Max(0, Stamina - value);
        MainTopPanel.Instance.StaminaCounter.UpdateStamina();
        GameInstance.Instance.PlayerData.MissionManager.AddMissionCount(QuestSpec.MissionTypes.UseResource, value);
    }

    /// <summary>
    /// Works on FriendSyncronizer's point total, the same one AddFriendshipPoint caps, and throws
    /// on a negative value or one above that total.
    /// </summary>
    public void UseFriendshipPoint(int value)
    {
        long curPoint = FriendSyncronizer.FriendSystemData.FriendShipPoint;
        if (value < 0) throw new Exception("Using value can not be negative number.");
        if (curPoint < value) throw new Exception("Using value is bigger than player's.");
        FriendSyncronizer.FriendSystemData.FriendShipPoint -= value;
    }

    /// <summary>
    /// Removes the given count of one fixed misc item from the inventory; this method does no
    /// balance check of its own.
    /// </summary>
    public void UseAdventTicket(int value)
    {
        GameInstance.Instance.PlayerData.InventoryData.RemoveMiscItem(100001, value);
    }

    public void UpdateNextSupplyTime(cliTime.UTCDateTime timestamp)
    {
        StaminaNextSupplyTime = timestamp;
    }

    /// <summary>
    /// The path is built per user, e.g. UserID 42 gives "level_up_42.dat" under persistentDataPath.
    /// The ID is read through GameInstance's AccountData, not this instance.
    /// </summary>
    private static string LastShownLevelUpInfoSavePath
    {
        get
        {
            return string.Format(Application.persistentDataPath + "/level_up_{0}.dat",
                GameInstance.Instance.PlayerData.AccountData.UserID);
        }
    }

    private class LastShownLevelData
    {
        public int LastShownLevel;
    }

    /// <summary>
    /// Holds 0 until LoadLastShownLevelUpDataFromLocalData sets a default or reads the file.
    /// </summary>
    private LastShownLevelData lastShownLevelUp = new LastShownLevelData();

    public int LastShownLevelUp
    {
        get { return lastShownLevelUp.LastShownLevel; }
    }

    /// <summary>
    /// Throws when the level is above the current account level; otherwise it stores the level and
    /// rewrites the file right away.
    /// </summary>
    public void UpdateLastShownLevelUp(int level)
    {
        if (level > AccountLevel) throw new Exception();
        lastShownLevelUp.LastShownLevel = level;
        RewriteLastShownLevelUpData();
    }

    /// <summary>
    /// Starts from 1, then replaces the whole object with the file's contents when the file exists;
    /// with no file, the value stays 1.
    /// </summary>
    public void LoadLastShownLevelUpDataFromLocalData()
    {
        lastShownLevelUp.LastShownLevel = 1;
        if (File.Exists(LastShownLevelUpInfoSavePath))
        {
            using (
                var stream = new FileStream(LastShownLevelUpInfoSavePath, FileMode.Open, FileAccess.Read,
                    FileShare.Read))
            {
                lastShownLevelUp = gartaVel.Engine.Serialize.JsonSerializer.Deserialize<LastShownLevelData>(stream);
            }
        }
    }

    /// <summary>
    /// Overwrites the file (append is false) with the JSON of the current data, encoded as UTF-8.
    /// </summary>
    private void RewriteLastShownLevelUpData()
    {
        var data = gartaVel.Engine.Serialize.JsonSerializer.Serialize(lastShownLevelUp);
        using (var sw = new StreamWriter(LastShownLevelUpInfoSavePath, false, Encoding.UTF8))
        {
            sw.Write(data);
        }
    }

    /// <summary>
    /// Replaces all three mascot fields at once; only InitAccountData also writes them.
    /// </summary>
    public void SetHonorArenaMascotInfo(string uniqueName, int seasonIndex, string winnerName)
    {
        HonorArenaWinnerMascotCharacterUniqueName = uniqueName;
        HonorArenaSeasonIndoexOfMascotCharacter = seasonIndex;
        HonorArenaWinnerName = winnerName;
    }

    /// <summary>
    /// Copies every rune field from the server info, including whether a new rune is waiting.
    /// </summary>
    public void SetHonorArenaRuneInfo(HonorArenaSuperGrandSlamRuneInfo info)
    {
        HonorArenaSuperGrandSlamRunePrefix = info.NamePrefix;
        HonorArenaSuperGrandSlamRuneUniqueIndex = info.RuneUniqueIndex;
        HonorArenaSuperGrandSlamSeasonIndex = info.AchievedSeasonIndex;
        HonorArenaSuperGrandSlamRuneSaleEndTime = info.SaleEndTime;
        HasNewHonorArenaSuperGrandSlamRune = info.HasNewRune;
    }

    public void SetHonorArenaSuperGrandSlamSeasonIndex(int index)
    {
        HonorArenaSuperGrandSlamSeasonIndex = index;
    }

    /// <summary>
    /// Clears the new-rune flag, then lets the rune shopping manager react to the purchase.
    /// </summary>
    public void SetSuperGrandSlamRuneAsBought()
    {
        HasNewHonorArenaSuperGrandSlamRune = false;
        GameInstance.Instance.HonorArenaGrandSlamRuneShoppingManager.OnRuneBought();
    }
}
