// Stand-in for the game server: what the lobby asks (/stamina/..., /touchevent/..., /autoearning/...) and the
// developers' hotkeys (/hotkey).
using System;
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The gold a floor earns an hour for each of its levels (no spec table names it).</summary>
        public const int MaintenanceExpenseGoldPerLevelHour = 100;

        /// <summary>The hours of earnings a floor holds at most until harvested.</summary>
        public const int MaintenanceExpenseMaxHours = 24;

        /// <summary>The gold and gems the GetRich hotkey brings the account up to.</summary>
        public const int HotkeyRichAmount = 100000000;

        private readonly Random touchEventRandom = new Random();

        private void RegisterLobbyHandlers()
        {
            handlers["/stamina/updateandgetstamina"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                SupplyStamina(info);
                return StaminaResult(info, CostType.None, 0);
            };

            // A refill (of the supplied stamina, below the level's max) paid with gems or friendship points.
            handlers["/stamina/refillstamina"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var type = request.Read<StaminaRefillType>();
                int max = SupplyStamina(account.Info);
                CostType cost = type == StaminaRefillType.FullFriendshipPoint ? CostType.FriendshipPoint : CostType.Gem;
                int price = type == StaminaRefillType.FullGem ? SharedConstants.StaminaRefillGemCost
                    : type == StaminaRefillType.HalfGem ? SharedConstants.StaminaHalfRefillGemCost
                    : type == StaminaRefillType.FullFriendshipPoint ? SharedConstants.StaminaRefillFriendshipCost : -1;
                if (price < 0 || account.Info.stamina >= max)
                    throw new Refusal(ServerFailureType.InvalidStaminaRefillRequest);
                if (cost == CostType.Gem && account.Info.cash < price)
                    throw new Refusal(ServerFailureType.NotEnoughGem);
                if (cost == CostType.FriendshipPoint && account.Friends.FriendShipPoint < price)
                    throw new Refusal(ServerFailureType.NotEnoughFriendShipPoint);

                if (cost == CostType.Gem)
                    account.Info.cash -= price;
                else
                    account.Friends.UseFriendShipPoint(price);
                account.Info.stamina = Math.Min(max, account.Info.stamina + (type == StaminaRefillType.HalfGem ? max / 2 : max));
                SupplyStamina(account.Info);
                return StaminaResult(account.Info, cost, price);
            };

            // The gold and gems of a tapped prop in the inn, in the range the constants give.
            handlers["/touchevent/getgold"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int gold = touchEventRandom.Next(SharedConstants.MinGoldGainByTouchHero, SharedConstants.MaxGoldGainByTouchHero + 1);
                info.gold += gold;
                return gold;
            };
            handlers["/touchevent/getgem"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int gem = touchEventRandom.Next(SharedConstants.MinGemGainByTouchHero, SharedConstants.MaxGemGainByTouchHero + 1);
                info.cash += gem;
                return gem;
            };

            // A floor's earnings since its last harvest: whole hours (at most a day's) times its level; the first
            // harvest starts its clock.
            handlers["/autoearning/maintenanceexpense"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                long levelID = request.Read<EarnMaintenanceExpenseRequestInfo>().TargetLevelId;
                LevelInfo level = null;
                if (info.LevelInventory != null)
                    foreach (LevelInfo l in info.LevelInventory.Values)
                        if (l.InstanceID == levelID)
                            level = l;
                if (level == null)
                    throw new Refusal(ServerFailureType.AutoEarning_InvalidLevel);
                if (info.MaintenanceExpenses == null)
                    info.MaintenanceExpenses = new Dictionary<string, UTCDateTime>();

                UTCDateTime now = UTCDateTime.Now;
                UTCDateTime last;
                string key = levelID.ToString();
                if (!info.MaintenanceExpenses.TryGetValue(key, out last))
                    last = now;
                int hours = (int)Math.Min((now - last).TotalHours, MaintenanceExpenseMaxHours);
                if (last != now && hours < 1)
                    throw new Refusal(ServerFailureType.AP_GenerationTimeIsNotYetCome);
                int gold = hours * Math.Max(1, level.Level) * MaintenanceExpenseGoldPerLevelHour;
                info.gold += gold;
                info.MaintenanceExpenses[key] = hours == MaintenanceExpenseMaxHours ? now : last.AddHours(hours);
                return new EarnedMaintenanceExpenseInfo { EarnedGoldAmount = gold, NewGainTime = info.MaintenanceExpenses[key] };
            };

            // The developers' hotkeys that touch the account itself; the account as it is after the command.
            handlers["/hotkey"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var hotkey = request.Read<HotkeyForTestInfo>();
                switch (hotkey.command)
                {
                    case HotkeyForTestInfo.CommandType.GetGold:
                    case HotkeyForTestInfo.CommandType.GetGem:
                        if (hotkey.value <= 0)
                            throw new Refusal(ServerFailureType.InvalidMoneyAmount);
                        if (hotkey.command == HotkeyForTestInfo.CommandType.GetGold)
                            info.gold += hotkey.value;
                        else
                            info.cash += hotkey.value;
                        break;
                    case HotkeyForTestInfo.CommandType.GetRich:
                        info.gold = Math.Max(info.gold, HotkeyRichAmount);
                        info.cash = Math.Max(info.cash, HotkeyRichAmount);
                        break;
                    case HotkeyForTestInfo.CommandType.GetInfiniteStamina:
                        SupplyStamina(info);
                        info.stamina = Math.Max(info.stamina, short.MaxValue);
                        break;
                    case HotkeyForTestInfo.CommandType.AccountLevelUp:
                        int maxLevel = LobbySpecTable<PlayerLevelSpec>("PlayerExpSpec_Data").Count;
                        if (hotkey.value <= 0 || info.level >= maxLevel)
                            throw new Refusal(ServerFailureType.InvalidLevel);
                        info.level = Math.Min(maxLevel, info.level + hotkey.value);
                        info.exp = 0;
                        break;
                    default:
                        throw new Refusal(ServerFailureType.NoHotkeyFunction);
                }
                return info;
            };
        }

        /// <summary>
        /// Supplies the stamina due since the last supply (one a StaminaSupplyIntervalMinutes, up to the level's max) and
        /// gives that max. At the max the clock waits: the next supply is an interval after the stamina is spent below it.
        /// Paths that spend stamina call it first.
        /// </summary>
        public int SupplyStamina(AccountInfo info)
        {
            List<PlayerLevelSpec> levels = LobbySpecTable<PlayerLevelSpec>("PlayerExpSpec_Data");
            if (levels.Count == 0)
                throw new Refusal(ServerFailureType.NoSpec);
            int max = levels[Math.Min(Math.Max(info.level, 1), levels.Count) - 1].MaxStamina;

            UTCDateTime now = UTCDateTime.Now;
            long interval = TimeSpan.FromMinutes(SharedConstants.StaminaSupplyIntervalMinutes).Ticks;
            if (info.stamina < max && now >= info.stamina_next_supply_time)
            {
                long supplies = (now - info.stamina_next_supply_time).Ticks / interval + 1;
                info.stamina = (int)Math.Min(max, info.stamina + supplies);
                info.stamina_next_supply_time = info.stamina_next_supply_time.Add(TimeSpan.FromTicks(supplies * interval));
            }
            if (info.stamina >= max)
                info.stamina_next_supply_time = now.Add(TimeSpan.FromTicks(interval));
            return max;
        }

        private static UpdateStaminaResultInfo StaminaResult(AccountInfo info, CostType cost, int amount)
        {
            return new UpdateStaminaResultInfo
            {
                Stamina = info.stamina,
                NextUpdateTime = info.stamina_next_supply_time,
                PurchasedCostType = cost,
                PurchasedAmount = amount,
            };
        }
    }
}
