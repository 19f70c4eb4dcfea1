// Stand-in for the game server: the inn (/inncustomize/... floor reinforce, /gameroom/...); the pub's requests and the
// mercenary broker are in PubRequestHandlers.cs and MercenaryBrokerHandlers.cs, the rules they share in InnRules below.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        partial void RegisterInnHandlers()
        {
            RegisterFloorReinforceHandlers();
            RegisterGameRoomHandlers();
            RegisterPubRequestHandlers();
            RegisterMercenaryBrokerHandlers();
        }

        private void RegisterFloorReinforceHandlers()
        {
            // Heroes whose build mastery is enough (or a full party) start the next class of a floor, for its gold and materials.
            handlers["/inncustomize/beginfloorreinforce"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var begin = request.Read<ReinforceInnLevelRequestInfo>();
                LevelInfo level = InnRules.FindLevel(info, begin.LevelType);
                if (level == null)
                    throw new Refusal(ServerFailureType.InnCustomize_NoLevel);
                if (info.FloorReinforceStatus.ContainsKey(level.InstanceID))
                    throw new Refusal(ServerFailureType.AlreadyFloorReinforceBegan);
                if (begin.TargetLevel != level.Level + 1)
                    throw new Refusal(ServerFailureType.InvalidReinforceLevel);
                InnManagementSpec spec = InnRules.InnManagement.TryGet(begin.TargetLevel, begin.LevelType);
                if (spec == null)
                    throw new Refusal(ServerFailureType.InnCustomize_NoSpec);
                if (begin.LevelType != LevelType.InnOwnerRoom)
                {
                    LevelInfo ownerRoom = InnRules.FindLevel(info, LevelType.InnOwnerRoom);
                    InnOwnerRoomSpec ownerRoomSpec = ownerRoom == null ? null
                        : InnRules.InnOwnerRoom.FirstOrDefault(s => s.InnOwnerRoomLevel == ownerRoom.Level);
                    if (ownerRoomSpec == null || spec.Class > ownerRoomSpec.FloorReinforceLevelLimit)
                        throw new Refusal(ServerFailureType.LowInnOwnerRoomReinforceLevel);
                }

                List<HeroInfo> heroes = InnRules.FreeHeroes(info, begin.Heroes);
                int mastery = heroes.Sum(InnRules.BuildPointOf);
                if (heroes.Count > InnRules.MaxWorkers || !MasteryPointProcedure.IsReadyToWork(mastery, spec.BuildPoint, heroes.Count, InnRules.MaxWorkers))
                    throw new Refusal(ServerFailureType.InnCustomize_InvalidBuildRequest);
                if (InnRules.Materials(spec).Any(m => InnRules.CountMisc(info, m.Key) < m.Value))
                    throw new Refusal(ServerFailureType.InnCustomize_NotEnoughMaterial);

                InnRules.Pay(info, CostType.Gold, spec.ReinforceGoldCost);
                foreach (KeyValuePair<int, int> material in InnRules.Materials(spec))
                    InnRules.RemoveMisc(info, material.Key, material.Value);

                UTCDateTime now = UTCDateTime.Now;
                int seconds = CommonCalculator.CalculateEffectiveDurationByMastery(spec.ReinforceTimeSec, spec.BuildPoint, mastery, heroes.Count, InnRules.MaxWorkers);
                var status = new FloorReinforceStatusInfo
                {
                    SpecIndex = spec.UniqueID,
                    LevelID = level.InstanceID,
                    BeginTime = now,
                    EndTime = now.AddSeconds(seconds),
                    HeroIdList = heroes.Select(h => h.InstanceID).ToList(),
                    UsedGold = spec.ReinforceGoldCost,
                    TotalSecondsInSpec = spec.ReinforceTimeSec,
                };
                info.FloorReinforceStatus[level.InstanceID] = status;
                return status;
            };

            // A boost takes WorkReductionTime seconds off a running reinforce (the client's rule: not while the older of the
            // last two boost times is still to come).
            handlers["/inncustomize/boost"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                FloorReinforceStatusInfo status = InnRules.FindReinforce(info, request.Read<BoostFloorReinforceRequestInfo>().LevelInstanceID);
                List<UTCDateTime> boosts = InnRules.BoostTimes(info, BoostWorkType.FloorReinforce);
                UTCDateTime now = UTCDateTime.Now;
                if (status.EndTime <= now || boosts[0] > now)
                    throw new Refusal(ServerFailureType.InvalidBoostRequest_FloorReinforce);
                status.EndTime = status.EndTime.AddSeconds(-SharedConstants.WorkReductionTime);
                boosts[0] = boosts[1];
                boosts[1] = now;
                return null;
            };

            // Ends a reinforce: for free once its time is over, else for at least the gems the time left costs. The floor
            // goes up a class and its heroes gain the spec's build points (up to their spec's maximum).
            handlers["/inncustomize/immediateendfloorreinforce"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var end = request.Read<ImmediateEndReinforceRequestInfo>();
                FloorReinforceStatusInfo status = InnRules.FindReinforce(info, end.LevelID);
                UTCDateTime now = UTCDateTime.Now;
                int cost = now < status.EndTime
                    ? CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.FloorReinforce, (int)(status.EndTime - now).TotalSeconds, status.TotalSecondsInSpec)
                    : 0;
                if (end.Gem < cost || end.Gem > info.cash)
                    throw new Refusal(ServerFailureType.NotEnoughPayBalance);

                info.cash -= end.Gem;
                InnManagementSpec spec = InnRules.InnManagement.FindByID(status.SpecIndex);
                info.LevelInventory.Values.First(l => l.InstanceID == status.LevelID).Level = spec.Class;
                foreach (long heroID in status.HeroIdList)
                {
                    HeroInfo hero = InnRules.FindHero(info, heroID);
                    if (hero != null)
                        hero.BuildPoint = Math.Min(InnRules.BuildPointOf(hero) + spec.RewardBuildPoint, InnRules.SpecOf(hero).BuildMax);
                }
                info.FloorReinforceStatus.Remove(status.LevelID);
                return null;
            };

            // Cancelling frees the heroes; nothing paid comes back (the client gives nothing back either). The inn owner's
            // room's first reinforce cannot be cancelled.
            handlers["/inncustomize/cancelfloorreinforce"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                FloorReinforceStatusInfo status = InnRules.FindReinforce(info, request.Read<long>());
                LevelInfo level = info.LevelInventory.Values.First(l => l.InstanceID == status.LevelID);
                if (level.Level == 1 && level.SpecName == CommonCalculator.GetLevelSpecNameFromInnLevelType(LevelType.InnOwnerRoom))
                    throw new Refusal(ServerFailureType.InvalidOperation);
                info.FloorReinforceStatus.Remove(status.LevelID);
                return null;
            };
        }

        private void RegisterGameRoomHandlers()
        {
            // A hero of the account plays in one of its game rooms and leaves there the gold its personality gambles.
            handlers["/gameroom/start"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var gamer = request.Read<GamerInfo>();
                LevelInfo room = info.LevelInventory.Values.FirstOrDefault(l => l.InstanceID == gamer.GameRoomID);
                if (room == null || room.SpecName != CommonCalculator.GetLevelSpecNameFromInnLevelType(LevelType.GameRoom))
                    throw new Refusal(ServerFailureType.NoLevel);
                HeroInfo hero = InnRules.FindHero(info, gamer.HeroID);
                if (hero == null || InnRules.SpecOf(hero).Personality != gamer.Personality)
                    throw new Refusal(ServerFailureType.InvalidHero);
                if (InnRules.IsBusy(info, hero.InstanceID))
                    throw new Refusal(ServerFailureType.BusyHero);
                HeroPersonalitySpec personality = InnRules.Personalities.FirstOrDefault(p => p.UniqueName == gamer.Personality);
                if (personality == null)
                    throw new Refusal(ServerFailureType.NoSpec);
                info.gold += personality.GamblingGold;
                return new GamerAfterPlayInfo { UsedGold = personality.GamblingGold };
            };
        }
    }

    /// <summary>The inn's spec tables and the rules its handlers share: floors, heroes at work, misc items, payments.</summary>
    internal static partial class InnRules
    {
        /// <summary>The most heroes a work takes (the client's party of five).</summary>
        public const int MaxWorkers = 5;

        public static readonly Random Random = new Random();

        private static InnManagementSpecManager innManagement;
        private static List<InnOwnerRoomSpec> innOwnerRoom;
        private static Dictionary<string, HeroSpec> heroSpecs;
        private static List<HeroPersonalitySpec> personalities;

        public static InnManagementSpecManager InnManagement
        {
            get { return innManagement ?? (innManagement = new InnManagementSpecManager(new SpecLoader<InnManagementSpec>("InnManagementSpec_Data", true))); }
        }

        public static List<InnOwnerRoomSpec> InnOwnerRoom
        {
            get { return innOwnerRoom ?? (innOwnerRoom = Table<InnOwnerRoomSpec>("InnOwnerRoomSpec_Data")); }
        }

        public static List<HeroPersonalitySpec> Personalities
        {
            get { return personalities ?? (personalities = Table<HeroPersonalitySpec>("HeroSpec_Personality")); }
        }

        public static List<T> Table<T>(string name) where T : new()
        {
            return new SpecLoader<T>(name, true).GetAllSpecList();
        }

        /// <summary>The account's floor of that type (floors are named after their type, as the start names them).</summary>
        public static LevelInfo FindLevel(AccountInfo info, LevelType type)
        {
            string name;
            try
            {
                name = CommonCalculator.GetLevelSpecNameFromInnLevelType(type);
            }
            catch (Exception)
            {
                return null;
            }
            return info.LevelInventory.Values.FirstOrDefault(l => l.SpecName == name);
        }

        public static FloorReinforceStatusInfo FindReinforce(AccountInfo info, long levelID)
        {
            FloorReinforceStatusInfo status;
            if (!info.FloorReinforceStatus.TryGetValue(levelID, out status))
                throw new Refusal(ServerFailureType.CannotFindReinforceStatus);
            return status;
        }

        public static HeroInfo FindHero(AccountInfo info, long heroID)
        {
            return info.HeroInventory.Values.FirstOrDefault(h => h.InstanceID == heroID);
        }

        /// <summary>The hero's spec; a spec-less hero counts as one with no points at all.</summary>
        public static HeroSpec SpecOf(HeroInfo hero)
        {
            if (heroSpecs == null)
                heroSpecs = Table<HeroSpec>("HeroSpec_Data").ToDictionary(s => s.UniqueName);
            HeroSpec spec;
            return heroSpecs.TryGetValue(hero.UniqueName ?? "", out spec) ? spec : new HeroSpec();
        }

        // A hero's mastery point: its own once it has one, else its spec's (as HeroDataManager reads it).
        public static int Mastery(int own, int ofSpec)
        {
            return own < 0 ? ofSpec : own;
        }

        public static int BuildPointOf(HeroInfo hero)
        {
            return Mastery(hero.BuildPoint, SpecOf(hero).BuildPoint);
        }

        /// <summary>The heroes of those IDs, each once, of the account and free; else the refusal.</summary>
        public static List<HeroInfo> FreeHeroes(AccountInfo info, List<long> heroIDs)
        {
            if (heroIDs == null || heroIDs.Count == 0 || heroIDs.Distinct().Count() != heroIDs.Count)
                throw new Refusal(ServerFailureType.InvalidHero);
            var heroes = new List<HeroInfo>();
            foreach (long heroID in heroIDs)
            {
                HeroInfo hero = FindHero(info, heroID);
                if (hero == null)
                    throw new Refusal(ServerFailureType.InvalidHero);
                if (IsBusy(info, heroID))
                    throw new Refusal(ServerFailureType.BusyHero);
                heroes.Add(hero);
            }
            return heroes;
        }

        /// <summary>Whether the hero is at work: reinforcing a floor, cooking, brewing, modifying, training, in bed or exploring.</summary>
        public static bool IsBusy(AccountInfo info, long heroID)
        {
            return Values(info.FloorReinforceStatus).Any(w => w.HeroIdList.Contains(heroID))
                || Values(info.RestaurantProductionInfo).Any(w => w.WorkersID != null && w.WorkersID.Contains(heroID))
                || Values(info.AlchemyProductionInfo).Any(w => w.WorkersID != null && w.WorkersID.Contains(heroID))
                || Values(info.BlacksmithWorkInfo).Any(w => w.WorkersID != null && w.WorkersID.Contains(heroID))
                || Values(info.TrainingRoomInfo).Any(w => w.TraineeId == heroID)
                || Values(info.BedInfo).Any(w => w.UsingHeroId == heroID)
                || (info.PartiesInExploration ?? new List<ExplorationInfo>()).Any(w => w.PartyMembers != null && w.PartyMembers.Contains(heroID));
        }

        private static IEnumerable<V> Values<K, V>(Dictionary<K, V> map)
        {
            return map == null ? Enumerable.Empty<V>() : map.Values;
        }

        /// <summary>The spec's materials: item index and amount.</summary>
        public static IEnumerable<KeyValuePair<int, int>> Materials(InnManagementSpec spec)
        {
            var all = new[]
            {
                new KeyValuePair<int, int>(spec.MaterialItemIndex1, spec.MaterialItemAmount1),
                new KeyValuePair<int, int>(spec.MaterialItemIndex2, spec.MaterialItemAmount2),
                new KeyValuePair<int, int>(spec.MaterialItemIndex3, spec.MaterialItemAmount3),
                new KeyValuePair<int, int>(spec.MaterialItemIndex4, spec.MaterialItemAmount4),
            };
            return all.Where(m => m.Key != ItemGenBaseSpec.InvalidIndex && m.Value > 0);
        }

        public static int CountMisc(AccountInfo info, int baseItemIndex)
        {
            return info.MiscItemInventory.Values.Where(i => i.BaseItemIndex == baseItemIndex).Sum(i => i.StackCount);
        }

        public static void RemoveMisc(AccountInfo info, int baseItemIndex, int count)
        {
            foreach (KeyValuePair<string, ItemInfo> stack in info.MiscItemInventory.Where(p => p.Value.BaseItemIndex == baseItemIndex).ToList())
            {
                int taken = Math.Min(count, stack.Value.StackCount);
                stack.Value.StackCount -= taken;
                count -= taken;
                if (stack.Value.StackCount == 0)
                    info.MiscItemInventory.Remove(stack.Key);
            }
        }

        /// <summary>A new stack of that item in the misc inventory, with an ID no item of the account has.</summary>
        public static ItemInfo AddMisc(AccountInfo info, int baseItemIndex, int count)
        {
            IEnumerable<ItemInfo> items = info.EquipItemInventory.Values.Concat(info.MiscItemInventory.Values)
                .Concat(info.HeroInventory.Values.SelectMany(h => h.EquipmentsPacked ?? new List<ItemInfo>()).Where(i => i != null));
            var item = new ItemInfo
            {
                Id = items.Select(i => i.Id).DefaultIfEmpty(0).Max() + 1,
                BaseItemIndex = baseItemIndex,
                StackCount = count,
                Options = new int[0],
                OptionValues = new float[0],
                OptionFixed = new bool[0],
            };
            info.MiscItemInventory[item.Id.ToString()] = item;
            return item;
        }

        /// <summary>Takes gold or gems, refusing when there are not enough.</summary>
        public static void Pay(AccountInfo info, CostType type, int amount)
        {
            if (type == CostType.Gold)
            {
                if (info.gold < amount)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                info.gold -= amount;
            }
            else
            {
                if (info.cash < amount)
                    throw new Refusal(ServerFailureType.NotEnoughGem);
                info.cash -= amount;
            }
        }

        /// <summary>The last two boost times of that work (the list the client reads at /account/retrieve).</summary>
        public static List<UTCDateTime> BoostTimes(AccountInfo info, BoostWorkType type)
        {
            if (info.BoostTimeController == null)
                info.BoostTimeController = new Dictionary<BoostWorkType, List<UTCDateTime>>();
            List<UTCDateTime> times;
            if (!info.BoostTimeController.TryGetValue(type, out times) || times.Count < 2)
                info.BoostTimeController[type] = times = new List<UTCDateTime> { UTCDateTime.MinValue, UTCDateTime.MinValue };
            return times;
        }

        /// <summary>Draws up to count items, each once, by their weights (a weight of 0 is never drawn).</summary>
        public static List<T> Draw<T>(IEnumerable<T> candidates, Func<T, int> weight, int count)
        {
            List<T> left = candidates.Where(c => weight(c) > 0).ToList();
            var drawn = new List<T>();
            while (drawn.Count < count && left.Count > 0)
            {
                int roll = Random.Next(left.Sum(weight));
                T pick = left.First(c => (roll -= weight(c)) < 0);
                drawn.Add(pick);
                left.Remove(pick);
            }
            return drawn;
        }
    }
}
