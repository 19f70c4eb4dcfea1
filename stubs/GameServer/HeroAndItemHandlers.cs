// Stand-in for the game server: heroes and items, the state they share (the account's heroes, equipment and misc items,
// its rooms and the heroes at work in them) and the spec tables their handlers compute with.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.ItemGen;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class ServerAccount
    {
        /// <summary>The last instance id given to a hero, item, party or work of this account.</summary>
        public long LastInstanceID = 100000;

        public long NewInstanceID()
        {
            return ++LastInstanceID;
        }
    }

    /// <summary>The spec tables of heroes and items, read once through the project's own SpecLoader.</summary>
    public static class HeroItemSpecs
    {
        public static readonly Lazy<List<HeroSpec>> Heroes = Table<HeroSpec>("HeroSpec_Data");
        public static readonly Lazy<List<LevelUpSpec>> HeroExp = Table<LevelUpSpec>("LevelExpSpec_Data");
        public static readonly Lazy<List<LevelActorSpec>> Levels = Table<LevelActorSpec>("LevelActorSpec_Data");
        public static readonly Lazy<List<TrainingRoomSpec>> TrainingRooms = Table<TrainingRoomSpec>("TrainingRoomSpec_Data");
        public static readonly Lazy<List<HeroReinforceSpec>> HeroReinforces = Table<HeroReinforceSpec>("HeroReinforceSpec_Data");
        public static readonly Lazy<List<HeroEvolutionSpec>> HeroEvolutions = Table<HeroEvolutionSpec>("HeroEvolutionSpec_Data");
        public static readonly Lazy<List<SkillLevelUpSpec>> SkillLevelUps = Table<SkillLevelUpSpec>("HeroSpec_SkillLevelUp");
        public static readonly Lazy<List<FormationSpec>> Formations = Table<FormationSpec>("FormationSpec_Data");
        public static readonly Lazy<List<BedroomSpec>> Bedrooms = Table<BedroomSpec>("BedroomSpec_Data");
        public static readonly Lazy<List<ItemGenBaseSpec>> Items = Table<ItemGenBaseSpec>("ItemGenSpec_BaseItem");
        public static readonly Lazy<List<ItemGenOptionSpec>> Options = Table<ItemGenOptionSpec>("ItemGenSpec_Option");
        public static readonly Lazy<List<ItemGenReinforceSpec>> ItemReinforces = Table<ItemGenReinforceSpec>("ItemGenSpec_ItemReinforceData");
        public static readonly Lazy<List<ItemGenEvolutionSpec>> ItemEvolutions = Table<ItemGenEvolutionSpec>("ItemGenSpec_ItemEvolutionData");
        public static readonly Lazy<List<ItemGenModifySpec>> ItemModifies = Table<ItemGenModifySpec>("ItemGenSpec_ItemModifyData");
        public static readonly Lazy<List<ItemGenInnerGradeSpec>> InnerGrades = Table<ItemGenInnerGradeSpec>("ItemGenSpec_ItemInnerGradeData");
        public static readonly Lazy<List<ItemDropSetSpec>> DropSets = Table<ItemDropSetSpec>("DropSetSpec_Data");
        public static readonly Lazy<List<BlacksmithSpec>> Blacksmiths = Table<BlacksmithSpec>("BlacksmithSpec_Data");
        public static readonly Lazy<List<AlchemySpec>> Alchemies = Table<AlchemySpec>("AlchemySpec_Data");
        public static readonly Lazy<List<RestaurantSpec>> Restaurants = Table<RestaurantSpec>("RestaurantSpec_Data");

        private static Lazy<List<T>> Table<T>(string name) where T : new()
        {
            return new Lazy<List<T>>(() => new SpecLoader<T>(name, true).GetAllSpecList() ?? new List<T>());
        }

        public static HeroSpec Hero(string uniqueName)
        {
            return Heroes.Value.FirstOrDefault(x => x.UniqueName == uniqueName);
        }

        /// <summary>The spec one evolution level above (same set and grade), as the client's HeroSpecManager finds it.</summary>
        public static HeroSpec Evolved(HeroSpec spec)
        {
            return Heroes.Value.FirstOrDefault(x => x.BaseFoeType == ActorFoeType.Friend && x.SetID == spec.SetID && x.Grade == spec.Grade && x.EvolutionLevel == spec.EvolutionLevel + 1);
        }

        public static ItemGenBaseSpec Item(int uniqueIndex)
        {
            return Items.Value.FirstOrDefault(x => x.UniqueIndex == uniqueIndex);
        }
    }

    public partial class Server
    {
        private readonly Random random = new Random();

        partial void RegisterHeroAndItemHandlers()
        {
            RegisterHeroHandlers();
            RegisterPartyAndBedroomHandlers();
            RegisterItemHandlers();
            RegisterBlacksmithAndStoreHandlers();
            RegisterAlchemyAndRestaurantHandlers();
        }

        #region heroes
        /// <summary>Hires a hero of that spec for the account (the gacha, pub and broker paths give heroes through this).</summary>
        public HeroInfo HireHero(ServerAccount account, string uniqueName)
        {
            HeroSpec spec = HeroItemSpecs.Hero(uniqueName);
            if (spec == null)
                throw new Refusal(ServerFailureType.NoSpec, "no hero spec " + uniqueName);
            var hero = new HeroInfo
            {
                UniqueName = uniqueName,
                CurrentLevel = 1,
                InstanceID = account.NewInstanceID(),
                HiredTimeStampString = UTCDateTime.Now.ToString(ClientTimeFormat),
                LastDungeonTimeString = UTCDateTime.Now.ToString(ClientTimeFormat),
                EquipmentsPacked = new List<ItemInfo>(new ItemInfo[EquipmentSlotCount]),
                HeroSkill = SkillOf(spec, 1),
            };
            account.Info.HeroInventory[hero.InstanceID.ToString()] = hero;
            if (!account.Info.CollectedHeroSet.Contains(uniqueName))
                account.Info.CollectedHeroSet.Add(uniqueName);
            return hero;
        }

        private const int EquipmentSlotCount = 6;

        /// <summary>The format of the client's TimeManager.ToString.</summary>
        private const string ClientTimeFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK";

        /// <summary>A hero's skills at a skill level: the spec's active skills, its passives from evolution level 2 and 4 on.</summary>
        private static SkillInfo SkillOf(HeroSpec spec, int skillLevel)
        {
            var names = new List<string> { spec.Skill1, spec.Skill2, spec.Skill3, spec.Skill4, spec.Skill5, spec.Skill6, spec.Skill7, spec.Skill8, spec.Skill9, spec.Skill10 };
            var passives = new List<int>();
            if (spec.EvolutionLevel >= 2 && spec.PassiveSkill1 != 0)
                passives.Add(spec.PassiveSkill1);
            if (spec.EvolutionLevel >= 4 && spec.PassiveSkill2 != 0)
                passives.Add(spec.PassiveSkill2);
            return new SkillInfo
            {
                SkillLevel = skillLevel,
                ActiveSkillNames = names.Where(x => !string.IsNullOrEmpty(x) && x != "None").ToList(),
                PassiveSkillIDs = passives,
            };
        }

        private static HeroInfo FindHero(ServerAccount account, long heroID)
        {
            HeroInfo hero;
            if (!account.Info.HeroInventory.TryGetValue(heroID.ToString(), out hero))
                throw new Refusal(ServerFailureType.NoHero, "no hero " + heroID);
            return hero;
        }

        private static HeroSpec SpecOf(HeroInfo hero)
        {
            HeroSpec spec = HeroItemSpecs.Hero(hero.UniqueName);
            if (spec == null)
                throw new Refusal(ServerFailureType.NoSpec, "no hero spec " + hero.UniqueName);
            return spec;
        }

        /// <summary>Whether the hero is training, resting in a bed or working in a room.</summary>
        private static bool IsBusy(ServerAccount account, long heroID)
        {
            AccountInfo info = account.Info;
            return info.TrainingRoomInfo.Values.Any(x => x.TraineeId == heroID)
                || info.BedInfo.Values.Any(x => x.UsingHeroId == heroID)
                || info.RestaurantProductionInfo.Values.Any(x => x.WorkersID.Contains(heroID))
                || info.AlchemyProductionInfo.Values.Any(x => x.WorkersID.Contains(heroID))
                || info.BlacksmithWorkInfo.Values.Any(x => x.WorkersID.Contains(heroID));
        }

        /// <summary>Idle heroes of the account, refused as BusyHero (the client then refreshes its heroes) when one is not.</summary>
        private static List<HeroInfo> IdleHeroes(ServerAccount account, IEnumerable<long> heroIDs)
        {
            var heroes = new List<HeroInfo>();
            foreach (long id in heroIDs ?? new long[0])
            {
                HeroInfo hero = FindHero(account, id);
                if (IsBusy(account, id) || heroes.Contains(hero))
                    throw new Refusal(ServerFailureType.BusyHero, "hero " + id + " is busy");
                heroes.Add(hero);
            }
            return heroes;
        }

        /// <summary>Adds exp to a hero and levels it up as the client does (LevelExpSpec, up to the spec's MaxLevel).</summary>
        private static void GainHeroExp(HeroInfo hero, long exp)
        {
            HeroSpec spec = SpecOf(hero);
            hero.CurrentExp += exp;
            while (hero.CurrentLevel < spec.MaxLevel)
            {
                LevelUpSpec next = HeroItemSpecs.HeroExp.Value.FirstOrDefault(x => x.Grade == spec.Grade && x.Level == hero.CurrentLevel + 1);
                if (next == null || next.Exp <= 0 || hero.CurrentExp < next.Exp)
                    break;
                hero.CurrentExp -= next.Exp;
                hero.CurrentLevel++;
            }
            if (hero.CurrentLevel >= spec.MaxLevel)
                hero.CurrentExp = 0;
        }

        /// <summary>A hero's mastery point of a kind (the spec's while the hero has none of its own), and its cap.</summary>
        private static int Mastery(HeroInfo hero, HeroMasteryType type)
        {
            HeroSpec spec = SpecOf(hero);
            switch (type)
            {
                case HeroMasteryType.Alchemy: return hero.AlchemyPoint < 0 ? spec.AlchemyPoint : hero.AlchemyPoint;
                case HeroMasteryType.Cook: return hero.CookPoint < 0 ? spec.CookPoint : hero.CookPoint;
                default: return hero.BlacksmithPoint < 0 ? spec.BlacksmithPoint : hero.BlacksmithPoint;
            }
        }

        private static void AddMastery(HeroInfo hero, HeroMasteryType type, int increment)
        {
            HeroSpec spec = SpecOf(hero);
            int value = Mastery(hero, type) + increment;
            switch (type)
            {
                case HeroMasteryType.Alchemy: hero.AlchemyPoint = Math.Min(value, spec.AlchemyMax); break;
                case HeroMasteryType.Cook: hero.CookPoint = Math.Min(value, spec.CookMax); break;
                default: hero.BlacksmithPoint = Math.Min(value, spec.BlacksmithMax); break;
            }
        }
        #endregion

        #region rooms, money and misc items
        /// <summary>The level of the account's room of that type (its LevelInventory entry whose LevelActorSpec has the type).</summary>
        private static LevelInfo FindRoom(ServerAccount account, LevelType type)
        {
            LevelInfo room = account.Info.LevelInventory.Values.FirstOrDefault(x => HeroItemSpecs.Levels.Value.Any(s => s.UniqueName == x.SpecName && s.Type == type));
            if (room == null)
                throw new Refusal(ServerFailureType.NoLevel, "no " + type + " room");
            return room;
        }

        private static void PayGold(ServerAccount account, long amount)
        {
            if (amount < 0)
                throw new Refusal(ServerFailureType.InvalidMoneyAmount);
            if (account.Info.gold < amount)
                throw new Refusal(ServerFailureType.NotEnoughGold);
            account.Info.gold -= amount;
        }

        private static void PayGem(ServerAccount account, long amount)
        {
            if (amount < 0)
                throw new Refusal(ServerFailureType.InvalidMoneyAmount);
            if (account.Info.cash < amount)
                throw new Refusal(ServerFailureType.NotEnoughGem);
            account.Info.cash -= amount;
        }

        /// <summary>The gems a work costs to finish now, as the client computes them (0 once it is done).</summary>
        private static int GemCostToFinishNow(WorkType type, UTCDateTime finishTime, int totalSeconds)
        {
            UTCDateTime now = UTCDateTime.Now;
            if (now >= finishTime)
                return 0;
            return CommonCalculator.GetImmediatelyCompleteGemCost(type, (int)(finishTime - now).TotalSeconds, Math.Max(totalSeconds, 1));
        }

        /// <summary>Pays the gems the client offers to finish a work now (and deducts itself): refused below the cost it has now.</summary>
        private static void PayFinishNow(ServerAccount account, int offeredGems, WorkType type, UTCDateTime startTime, UTCDateTime finishTime)
        {
            int cost = GemCostToFinishNow(type, finishTime, (int)(finishTime - startTime).TotalSeconds);
            if (offeredGems < cost)
                throw new Refusal(ServerFailureType.TooLowGemCostToImmediatelyComplete);
            PayGem(account, offeredGems);
        }

        private static int MiscCount(ServerAccount account, int baseIndex)
        {
            return MiscItemCount(account, baseIndex);
        }

        /// <summary>Adds misc items onto the account's stacks, filed under their instance IDs as every other path files them.</summary>
        public ItemInfo GiveMisc(ServerAccount account, int baseIndex, int count)
        {
            return GiveItem(account, baseIndex, count);
        }

        /// <summary>Takes misc items, refused as NotEnoughMaterial when the account has fewer.</summary>
        private static void TakeMisc(ServerAccount account, int baseIndex, int count)
        {
            if (count < 0)
                throw new Refusal(ServerFailureType.MinusCount);
            TakeMiscItem(account, baseIndex, count);
        }

        /// <summary>Takes the materials of a spec's MaterialN/QuantityN columns, all or none.</summary>
        private static void TakeMaterials(ServerAccount account, IEnumerable<KeyValuePair<int, int>> materials)
        {
            var list = materials.Where(x => x.Key != ItemGenBaseSpec.InvalidIndex && x.Value > 0).ToList();
            foreach (var material in list)
                if (MiscCount(account, material.Key) < material.Value)
                    throw new Refusal(ServerFailureType.NotEnoughMaterial, "not enough of item " + material.Key);
            foreach (var material in list)
                TakeMisc(account, material.Key, material.Value);
        }

        private static IEnumerable<KeyValuePair<int, int>> Pairs(params int[] materialQuantity)
        {
            for (int i = 0; i + 1 < materialQuantity.Length; i += 2)
                yield return new KeyValuePair<int, int>(materialQuantity[i], materialQuantity[i + 1]);
        }
        #endregion

        #region items
        /// <summary>A new item of that base spec: no options, the client's four option slots.</summary>
        private static ItemInfo NewItem(ServerAccount account, int baseIndex, ItemInnerGrade innerGrade)
        {
            if (HeroItemSpecs.Item(baseIndex) == null)
                throw new Refusal(ServerFailureType.ItemWrongSpec, "no item spec " + baseIndex);
            return new ItemInfo
            {
                Id = account.NewInstanceID(),
                BaseItemIndex = baseIndex,
                Options = new int[4],
                OptionValues = new float[4],
                OptionFixed = new bool[4],
                StackCount = 1,
                InnerGrade = innerGrade,
            };
        }

        /// <summary>Adds a new piece of equipment to the account's equipment inventory.</summary>
        public ItemInfo GiveEquipment(ServerAccount account, int baseIndex, ItemInnerGrade innerGrade = ItemInnerGrade.Grade1)
        {
            ItemInfo item = NewItem(account, baseIndex, innerGrade);
            account.Info.EquipItemInventory[item.Id.ToString()] = item;
            return item;
        }

        /// <summary>A piece of equipment in the inventory or on a hero (owner and slot then set).</summary>
        private static ItemInfo FindEquipment(ServerAccount account, long itemID, out HeroInfo owner, out int slot)
        {
            owner = null;
            slot = -1;
            ItemInfo item;
            if (account.Info.EquipItemInventory.TryGetValue(itemID.ToString(), out item))
                return item;
            foreach (HeroInfo hero in account.Info.HeroInventory.Values)
            {
                int index = hero.EquipmentsPacked.FindIndex(x => x != null && x.Id == itemID);
                if (index >= 0)
                {
                    owner = hero;
                    slot = index;
                    return hero.EquipmentsPacked[index];
                }
            }
            throw new Refusal(ServerFailureType.InvalidItemId, "no item " + itemID);
        }

        private static ItemInfo FindEquipment(ServerAccount account, long itemID)
        {
            HeroInfo owner;
            int slot;
            return FindEquipment(account, itemID, out owner, out slot);
        }

        /// <summary>An unequipped piece of equipment of the inventory that no work or sale holds.</summary>
        private static ItemInfo FindFreeEquipment(ServerAccount account, long itemID)
        {
            HeroInfo owner;
            int slot;
            ItemInfo item = FindEquipment(account, itemID, out owner, out slot);
            if (owner != null)
                throw new Refusal(ServerFailureType.MaterialAlreadyOwnByHero, "item " + itemID + " is equipped");
            if (item.IsModifying || account.Info.ConsignmentSaleInfo.Values.Any(x => x.ProductsOnSale.Contains(itemID)))
                throw new Refusal(ServerFailureType.ItemOwnership, "item " + itemID + " is in use");
            return item;
        }

        private static ItemGenBaseSpec SpecOf(ItemInfo item)
        {
            return SpecOf(item.BaseItemIndex);
        }

        private static ItemGenBaseSpec SpecOf(int baseIndex)
        {
            ItemGenBaseSpec spec = HeroItemSpecs.Item(baseIndex);
            if (spec == null)
                throw new Refusal(ServerFailureType.ItemWrongSpec, "no item spec " + baseIndex);
            return spec;
        }

        /// <summary>An item's main value as CommonCalculator.CalculateItemMainValue has it (the inner grade's factor for equipment).</summary>
        private static float MainValue(ItemGenBaseSpec spec, int reinforceLevel, ItemInnerGrade innerGrade)
        {
            if (spec.ItemCategory != ItemCategory.Equipment)
                return spec.MainValueBase;
            ItemGenInnerGradeSpec grade = HeroItemSpecs.InnerGrades.Value.FirstOrDefault(x => x.InnerGrade == innerGrade);
            float value = (spec.MainValueBase + spec.MainValueGrowth * reinforceLevel) * (grade == null ? 1f : grade.MainValueFactor);
            return spec.MainValueBase == (int)spec.MainValueBase ? (int)value : value;
        }

        /// <summary>One pick of a weighted table; default when the table is empty.</summary>
        private T Pick<T>(IList<KeyValuePair<T, int>> weighted)
        {
            int total = weighted.Sum(x => Math.Max(x.Value, 0));
            if (total <= 0)
                return default(T);
            int roll = random.Next(total);
            foreach (var entry in weighted)
            {
                roll -= Math.Max(entry.Value, 0);
                if (roll < 0)
                    return entry.Key;
            }
            return default(T);
        }
        #endregion
    }
}
