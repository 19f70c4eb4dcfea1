// Stand-in for the game server: the blacksmith's option modify works (/item/modify...) and the inn's store, where
// visiting heroes buy the equipment put up for sale (/store/...).
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private const int MaxWorkers = 5;
        private const int BoostSeconds = 30;

        private void RegisterBlacksmithAndStoreHandlers()
        {
            // Heroes work on a free workbench to roll the item's unfixed options anew, for ItemGenModifySpec's gold
            // (with FixCostN for each fixed option) and materials; the blacksmith points they lack make it longer.
            handlers["/item/modifybegin"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var begin = request.Read<ModifyWorkBeginRequestInfo>();
                HeroInfo owner;
                int slot;
                ItemInfo item = FindEquipment(account, begin.ItemInstanceID, out owner, out slot);
                if (begin.IsEquipped != (owner != null) || (owner != null && (owner.InstanceID != begin.OwnerHeroId || slot != begin.EquippedSlotIndex))
                    || item.IsModifying || account.Info.ConsignmentSaleInfo.Values.Any(x => x.ProductsOnSale.Contains(item.Id)))
                    throw new Refusal(ServerFailureType.ItemOwnership);
                int level = FindRoom(account, LevelType.Blacksmith).Level;
                BlacksmithSpec blacksmith = HeroItemSpecs.Blacksmiths.Value.FirstOrDefault(x => x.BlacksmithLevel == level);
                if (blacksmith == null)
                    throw new Refusal(ServerFailureType.Blacksmith_NoSpecForSuchLevel);
                // the client's workbenches are numbered from 0 (BlacksmithWorkbenchManager)
                if (begin.WorkbenchIndex < 0 || begin.WorkbenchIndex >= blacksmith.BenchCount
                    || account.Info.BlacksmithWorkInfo.Values.Any(x => x.WorkbenchIndex == begin.WorkbenchIndex))
                    throw new Refusal(ServerFailureType.ItemModify_OccupiedWorkbench);
                Rarity rarity = SpecOf(item).Rarity;
                ItemGenModifySpec spec = HeroItemSpecs.ItemModifies.Value.FirstOrDefault(x => x.BlacksmithLevel == level && x.Rarity == rarity);
                if (spec == null)
                    throw new Refusal(ServerFailureType.ItemWrongSpec);
                bool[] fixedStatus = FixedStatus(item, begin.OptionFixedStatus);
                if (ModifyCandidates(item, fixedStatus, spec).Count == 0)
                    throw new Refusal(ServerFailureType.NoOption);
                List<HeroInfo> workers = Workers(account, begin.WorkersID, HeroMasteryType.Blacksmith, spec.BlacksmithPoint, ServerFailureType.ItemModify_NotEnoughBlacksmithPoint);
                int gold = spec.Cost + spec.FixCost1 * (fixedStatus.Count(x => x) >= 1 ? 1 : 0)
                    + spec.FixCost2 * (fixedStatus.Count(x => x) >= 2 ? 1 : 0) + spec.FixCost3 * (fixedStatus.Count(x => x) >= 3 ? 1 : 0);
                if (account.Info.gold < gold)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                TakeMaterials(account, Pairs(spec.Material1, spec.Quantity1, spec.Material2, spec.Quantity2, spec.Material3, spec.Quantity3, spec.Material4, spec.Quantity4, spec.Material5, spec.Quantity5));
                PayGold(account, gold);
                int duration = Duration(workers, HeroMasteryType.Blacksmith, spec.RunningTime, spec.BlacksmithPoint);
                var work = new ModifyWorkInfo
                {
                    InstanceID = account.NewInstanceID(),
                    UsedGold = gold,
                    IsEquipped = owner != null,
                    OwnerHeroId = owner == null ? 0 : owner.InstanceID,
                    EquippedSlotIndex = owner == null ? 0 : slot,
                    ItemInstanceID = item.Id,
                    OptionFixedStatus = fixedStatus,
                    WorkersID = workers.Select(x => x.InstanceID).ToList(),
                    BlacksmithLevel = level,
                    Rarity = rarity,
                    WorkDurationInSecond = duration,
                    WorkDurationInSecondInSpec = spec.RunningTime,
                    StartTime = UTCDateTime.Now,
                    FinishTime = UTCDateTime.Now.AddSeconds(duration),
                    WorkbenchIndex = begin.WorkbenchIndex,
                };
                item.IsModifying = true;
                item.OptionFixed = fixedStatus;
                account.Info.BlacksmithWorkInfo[work.InstanceID] = work;
                return work;
            };

            handlers["/item/modifyboost"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ModifyWorkInfo work = FindModifyWork(account, request.Read<ModifyWorkBoostRequestInfo>().WorkID);
                work.FinishTime = Boost(account, BoostWorkType.ItemModify, work.FinishTime, ServerFailureType.InvalidBoostRequest_ItemModify);
                return null;
            };

            handlers["/item/modifycancel"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ModifyWorkInfo work = FindModifyWork(account, request.Read<ModifyWorkCancelRequestInfo>().WorkID);
                ItemInfo item = FindEquipment(account, work.ItemInstanceID);
                item.IsModifying = false;
                item.OptionFixed = new bool[item.OptionFixed.Length];
                account.Info.BlacksmithWorkInfo.Remove(work.InstanceID);
                return null;
            };

            // Done when its time has come, or sooner for the gems it costs then (InstantComplete).
            handlers["/item/modifydone"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var done = request.Read<ModifyWorkDoneRequestInfo>();
                ModifyWorkInfo work = FindModifyWork(account, done.WorkID);
                ItemGenModifySpec spec = HeroItemSpecs.ItemModifies.Value.First(x => x.BlacksmithLevel == work.BlacksmithLevel && x.Rarity == work.Rarity);
                int gems = GemCostToFinishNow(WorkType.BlacksmithModify, work.FinishTime, spec.RunningTime);
                if (gems > 0 && !done.InstantComplete)
                    throw new Refusal(ServerFailureType.FinishTimeIsNotYetCome);
                PayGem(account, gems);
                ItemInfo item = FindEquipment(account, work.ItemInstanceID);
                RollOptions(item, work.OptionFixedStatus, spec);
                item.IsModifying = false;
                item.OptionFixed = new bool[item.OptionFixed.Length];
                foreach (long heroID in work.WorkersID)
                    AddMastery(FindHero(account, heroID), HeroMasteryType.Blacksmith, spec.RewardBlacksmithPoint);
                account.Info.BlacksmithWorkInfo.Remove(work.InstanceID);
                return new ModifyWorkDonePermitInfo { Modified = item, OldOptionFixedInfo = work.OptionFixedStatus, BlacksmithPointIncrement = spec.RewardBlacksmithPoint, UsedGem = gems };
            };

            // Unequipped equipment put up for sale in a store room (by its level instance id), up to 5 pieces.
            handlers["/store/registerequipmentstosell"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var sell = request.Read<SellEquipmentsRequestInfo>();
                LevelInfo room = account.Info.LevelInventory.Values.FirstOrDefault(x => x.InstanceID == sell.StoreLevelId);
                if (room == null)
                    throw new Refusal(ServerFailureType.Store_NotUsable);
                List<long> ids = sell.EquipmentIdsToSell ?? new List<long>();
                if (ids.Count == 0 || ids.Distinct().Count() != ids.Count)
                    throw new Refusal(ServerFailureType.Store_NotForSale);
                if (account.Info.ConsignmentSaleInfo.Values.Any(x => x.ProductsOnSale.Intersect(ids).Any()))
                    throw new Refusal(ServerFailureType.Store_AlreadySelling);
                foreach (long id in ids)
                    FindFreeEquipment(account, id);
                ConsignmentSaleInfo store;
                if (!account.Info.ConsignmentSaleInfo.TryGetValue(room.InstanceID.ToString(), out store))
                    store = new ConsignmentSaleInfo { StoreId = room.InstanceID, StoreLevel = room.Level, ProductsOnSale = new List<long>(), SoldOutProducts = new List<SoldOutInfo>() };
                if (store.ProductsOnSale.Count + ids.Count > CommonCalculator.MaxProductCountWithStoreLevel(room.Level))
                    throw new Refusal(ServerFailureType.Store_OverMaxProductCount);
                store.ProductsOnSale.AddRange(ids);
                account.Info.ConsignmentSaleInfo[room.InstanceID.ToString()] = store;
                return store;
            };

            // A visiting hero buys a product: it leaves the inventory, its price is paid when the store closes.
            handlers["/store/buyequipmentbyhero"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var buy = request.Read<BuyEquipmentByHeroRequestInfo>();
                ConsignmentSaleInfo store = FindStore(account, buy.StoreLevelId);
                if (!store.ProductsOnSale.Contains(buy.TargetItemId))
                    throw new Refusal(ServerFailureType.Store_NotForSale);
                if (buy.BuyerHeroId <= 0)
                    throw new Refusal(ServerFailureType.Store_InvalidHeroId);
                ItemInfo item = account.Info.EquipItemInventory[buy.TargetItemId.ToString()];
                account.Info.EquipItemInventory.Remove(item.Id.ToString());
                store.ProductsOnSale.Remove(item.Id);
                var sold = new SoldOutInfo { Product = item, BuyerId = buy.BuyerHeroId };
                store.SoldOutProducts.Add(sold);
                return new SoldEquipmentToHeroInfo { SoldInfo = sold };
            };

            // Closing pays the sold products' prices; what is unsold stays in the inventory.
            handlers["/store/closestore"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ConsignmentSaleInfo store = FindStore(account, request.Read<CloseStoreRequestInfo>().StoreLevelId);
                int gold = store.SoldOutProducts.Sum(x => SpecOf(x.Product).Price);
                account.Info.gold += gold;
                account.Info.ConsignmentSaleInfo.Remove(store.StoreId.ToString());
                return new IncomeResultInfo { EarnedGold = gold, EarnedExp = 0 };
            };
        }

        private static ModifyWorkInfo FindModifyWork(ServerAccount account, long workID)
        {
            ModifyWorkInfo work;
            if (!account.Info.BlacksmithWorkInfo.TryGetValue(workID, out work))
                throw new Refusal(ServerFailureType.ItemModify_NoSuchWork);
            return work;
        }

        private static ConsignmentSaleInfo FindStore(ServerAccount account, long storeLevelID)
        {
            ConsignmentSaleInfo store;
            if (!account.Info.ConsignmentSaleInfo.TryGetValue(storeLevelID.ToString(), out store))
                throw new Refusal(ServerFailureType.Store_NotOpen);
            return store;
        }

        /// <summary>The options to keep: only options the item has, at least one left to roll.</summary>
        private static bool[] FixedStatus(ItemInfo item, bool[] requested)
        {
            var status = new bool[item.Options.Length];
            if (requested == null)
                return status;
            if (requested.Length > status.Length)
                throw new Refusal(ServerFailureType.OptionFixedStatus_InvalidCount);
            for (int i = 0; i < requested.Length; ++i)
            {
                if (requested[i] && item.Options[i] == ItemGenOptionSpec.InvalidOptionIndex)
                    throw new Refusal(ServerFailureType.ItemOptionFix_InvalidStatus);
                status[i] = requested[i];
            }
            int optionCount = item.Options.Count(x => x != ItemGenOptionSpec.InvalidOptionIndex);
            if (status.Count(x => x) > Math.Max(optionCount - 1, 0))
                throw new Refusal(ServerFailureType.ItemOptionFix_InvalidCount);
            return status;
        }

        /// <summary>The modify options the item's rarity and the spec's unlock levels allow, less the fixed ones' params.</summary>
        private static List<ItemGenOptionSpec> ModifyCandidates(ItemInfo item, bool[] fixedStatus, ItemGenModifySpec spec)
        {
            var fixedParams = item.Options.Where((x, i) => fixedStatus[i]).Select(x => HeroItemSpecs.Options.Value.FirstOrDefault(o => o.UniqueIndex == x))
                .Where(x => x != null).Select(x => x.TargetParam).ToList();
            Rarity rarity = SpecOf(item).Rarity;
            return HeroItemSpecs.Options.Value.Where(x => x.CreatePlace == ItemSourceType.ItemModify && x.Rarity == rarity && x.Frequency > 0
                && x.UnlockLV >= spec.UnlockLvMin && x.UnlockLV <= spec.UnlockLvMax && !fixedParams.Contains(x.TargetParam)).ToList();
        }

        /// <summary>Rolls the unfixed options of the item's option slots anew, each of another param, valued as the client rounds.</summary>
        private void RollOptions(ItemInfo item, bool[] fixedStatus, ItemGenModifySpec spec)
        {
            int optionCount = Math.Max(item.Options.Count(x => x != ItemGenOptionSpec.InvalidOptionIndex), 1);
            for (int i = 0; i < optionCount && i < item.Options.Length; ++i)
            {
                if (fixedStatus[i])
                    continue;
                item.Options[i] = ItemGenOptionSpec.InvalidOptionIndex;
                var used = item.Options.Select(x => HeroItemSpecs.Options.Value.FirstOrDefault(o => o.UniqueIndex == x)).Where(x => x != null).Select(x => x.TargetParam).ToList();
                var candidates = ModifyCandidates(item, fixedStatus, spec).Where(x => !used.Contains(x.TargetParam))
                    .Select(x => new KeyValuePair<ItemGenOptionSpec, int>(x, x.Frequency)).ToList();
                ItemGenOptionSpec option = Pick(candidates);
                if (option == null)
                    continue;
                float value = option.ValueMin + (float)(random.NextDouble() * (option.ValueMax - option.ValueMin));
                bool whole = new[] { ParamType.HP, ParamType.ATK, ParamType.DEF, ParamType.FixedDot, ParamType.FixedHeal, ParamType.Speed, ParamType.PhysicAtk }.Contains(option.TargetParam);
                item.Options[i] = option.UniqueIndex;
                item.OptionValues[i] = (float)Math.Round(value, whole ? 0 : 4);
            }
        }

        /// <summary>The idle workers of a work (at most 5), refused when fewer than 5 lack the spec's mastery points.</summary>
        private static List<HeroInfo> Workers(ServerAccount account, List<long> ids, HeroMasteryType type, int requiredMastery, ServerFailureType notEnough)
        {
            List<HeroInfo> workers = IdleHeroes(account, ids);
            if (workers.Count > MaxWorkers)
                throw new Refusal(ServerFailureType.InvalidOperation, "more than " + MaxWorkers + " workers");
            if (workers.Count < MaxWorkers && workers.Sum(x => Mastery(x, type)) < requiredMastery)
                throw new Refusal(notEnough);
            return workers;
        }

        /// <summary>A work's time with these workers (CommonCalculator.CalculateEffectiveDurationByMastery).</summary>
        private static int Duration(List<HeroInfo> workers, HeroMasteryType type, int runningTime, int requiredMastery)
        {
            int mastery = workers.Sum(x => Mastery(x, type));
            if (requiredMastery <= 0 || mastery <= 0)
                return runningTime;
            return CommonCalculator.CalculateEffectiveDurationByMastery(runningTime, requiredMastery, mastery, workers.Count, MaxWorkers);
        }

        /// <summary>A boost takes 30 seconds off an unfinished work; the account keeps its last two boost times.</summary>
        private static UTCDateTime Boost(ServerAccount account, BoostWorkType type, UTCDateTime finishTime, ServerFailureType invalid)
        {
            UTCDateTime now = UTCDateTime.Now;
            if (finishTime <= now)
                throw new Refusal(invalid);
            List<UTCDateTime> times;
            if (!account.Info.BoostTimeController.TryGetValue(type, out times) || times == null || times.Count < 2)
                account.Info.BoostTimeController[type] = times = new List<UTCDateTime> { UTCDateTime.MinValue, UTCDateTime.MinValue };
            times[0] = times[1];
            times[1] = now;
            return finishTime.AddSeconds(-BoostSeconds);
        }
    }
}
