// Stand-in for the game server: what the dungeon, arena and shop handlers share (the spec tables they read, paying
// and earning the account's goods, new items and heroes, the clock their rules go by).
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The time the dungeon, arena and shop rules go by; a test may move it.</summary>
        public Func<UTCDateTime> BattleAndShopClock = () => UTCDateTime.Now;

        private Random battleAndShopRandom = new Random();
        private readonly Dictionary<string, object> battleAndShopSpecs = new Dictionary<string, object>();
        // Instance IDs of the parties, heroes and items these handlers make (a range of their own).
        private long lastBattleAndShopInstanceID = 7000000000;

        partial void RegisterBattleAndShopHandlers()
        {
            RegisterDungeonHandlers();
            RegisterArenaHandlers();
            RegisterHonorArenaHandlers();
            RegisterHonorShopHandlers();
            RegisterShopHandlers();
        }

        /// <summary>Seeds the draws of the dungeon, arena and shop rules (a test's, for a repeatable run).</summary>
        public int BattleAndShopSeed
        {
            set { battleAndShopRandom = new Random(value); }
        }

        private UTCDateTime BattleShopNow
        {
            get { return BattleAndShopClock(); }
        }

        private long NewBattleShopID()
        {
            return ++lastBattleAndShopInstanceID;
        }

        /// <summary>The rows of a spec table (Resources/name.json), read once through the project's own loader.</summary>
        private List<T> SpecRows<T>(string name) where T : new()
        {
            object table;
            if (!battleAndShopSpecs.TryGetValue(name, out table))
                battleAndShopSpecs[name] = table = new SpecLoader<T>(name, true).GetAllSpecList() ?? new List<T>();
            return (List<T>)table;
        }

        #region goods

        private static long GoodsBalance(AccountInfo info, CostType type)
        {
            switch (type)
            {
                case CostType.Gold: return info.gold;
                case CostType.Gem: return info.cash;
                case CostType.Mileage: return info.mileage;
                case CostType.Stamina: return info.stamina;
                case CostType.FriendshipPoint: return info.friendshippoint;
            }
            throw new Refusal(ServerFailureType.InvalidCostType);
        }

        private static void AddGoods(AccountInfo info, CostType type, long amount)
        {
            switch (type)
            {
                case CostType.Gold: info.gold += amount; return;
                case CostType.Gem: info.cash += amount; return;
                case CostType.Mileage: info.mileage += amount; return;
                case CostType.Stamina: info.stamina += (int)amount; return;
                case CostType.FriendshipPoint: info.friendshippoint += amount; return;
            }
            throw new Refusal(ServerFailureType.InvalidCostType);
        }

        /// <summary>Takes the amount from the account, refused with the shortage the client names when it has less.</summary>
        private static void PayGoods(AccountInfo info, CostType type, long amount)
        {
            if (amount < 0)
                throw new Refusal(ServerFailureType.InvalidMoneyAmount);
            if (GoodsBalance(info, type) < amount)
            {
                switch (type)
                {
                    case CostType.Gold: throw new Refusal(ServerFailureType.NotEnoughGold);
                    case CostType.Gem: throw new Refusal(ServerFailureType.NotEnoughGem);
                    case CostType.Mileage: throw new Refusal(ServerFailureType.NotEnoughMileage);
                    case CostType.Stamina: throw new Refusal(ServerFailureType.NotEnoughStamina);
                    default: throw new Refusal(ServerFailureType.NotEnoughFriendshipPoint);
                }
            }
            AddGoods(info, type, -amount);
        }

        /// <summary>Account experience, levelled up as the client does (PlayerExpSpec: a level's row holds the experience that reaches it).</summary>
        private void GainAccountExp(AccountInfo info, int exp)
        {
            var levels = SpecRows<PlayerLevelSpec>("PlayerExpSpec_Data");
            info.exp += exp;
            while (info.level < levels.Count && info.exp >= levels[info.level].Exp)
            {
                info.exp -= levels[info.level].Exp;
                ++info.level;
            }
        }

        #endregion

        #region items and heroes

        private ItemGenBaseSpec BaseItemSpec(int index)
        {
            return SpecRows<ItemGenBaseSpec>("ItemGenSpec_BaseItem").FirstOrDefault(s => s.UniqueIndex == index);
        }

        private HeroSpec HeroSpecNamed(string uniqueName)
        {
            return SpecRows<HeroSpec>("HeroSpec_Data").FirstOrDefault(s => s.UniqueName == uniqueName);
        }

        /// <summary>
        /// Puts count items of a base item into the account's inventories: an equipment each on its own, others stacked
        /// on the one of their kind. Gives what the client adds to its inventory (a stack: the count gained).
        /// </summary>
        private List<ItemInfo> PutItems(AccountInfo info, int baseItemIndex, int count)
        {
            ItemGenBaseSpec spec = BaseItemSpec(baseItemIndex);
            if (spec == null)
                throw new Refusal(ServerFailureType.InvalidItemId);
            var given = new List<ItemInfo>();
            if (spec.ItemCategory == ItemCategory.Equipment || spec.ItemCategory == ItemCategory.Rune)
            {
                for (int i = 0; i < count; ++i)
                {
                    // as the game's items: the client's four option slots, an inner grade drawn by its frequency
                    ItemInfo item = MakeItem(baseItemIndex, 1);
                    item.Options = new int[4];
                    item.OptionValues = new float[4];
                    item.OptionFixed = new bool[4];
                    item.InnerGrade = Pick(HeroItemSpecs.InnerGrades.Value.Select(x => new KeyValuePair<ItemInnerGrade, int>(x.InnerGrade, x.Frequency)).ToList());
                    info.EquipItemInventory[item.Id.ToString()] = item;
                    given.Add(item);
                }
                return given;
            }
            ItemInfo stack = info.MiscItemInventory.Values.FirstOrDefault(i => i.BaseItemIndex == baseItemIndex);
            if (stack == null)
            {
                stack = MakeItem(baseItemIndex, 0);
                info.MiscItemInventory[stack.Id.ToString()] = stack;
            }
            stack.StackCount += count;
            ItemInfo gained = MakeItem(baseItemIndex, count);
            gained.Id = stack.Id;
            given.Add(gained);
            return given;
        }

        private ItemInfo MakeItem(int baseItemIndex, int count)
        {
            return new ItemInfo
            {
                Id = NewBattleShopID(),
                BaseItemIndex = baseItemIndex,
                StackCount = count,
                Options = new int[0],
                OptionValues = new float[0],
                OptionFixed = new bool[0],
            };
        }

        private static int MiscItemCount(AccountInfo info, int baseItemIndex)
        {
            return info.MiscItemInventory.Values.Where(i => i.BaseItemIndex == baseItemIndex).Sum(i => i.StackCount);
        }

        /// <summary>Takes one of the account's misc items of this base item (a help item brought into a battle).</summary>
        private static void UseHelpItem(AccountInfo info, int baseItemIndex)
        {
            ItemInfo stack = info.MiscItemInventory.Values.FirstOrDefault(i => i.BaseItemIndex == baseItemIndex && i.StackCount > 0);
            if (stack == null)
                throw new Refusal(ServerFailureType.NotEnoughItemCount);
            if (--stack.StackCount == 0)
                info.MiscItemInventory.Remove(stack.Id.ToString());
        }

        private HeroInfo MakeHero(string uniqueName, int level)
        {
            HeroSpec spec = HeroSpecNamed(uniqueName);
            if (spec == null)
                throw new Refusal(ServerFailureType.NoSpec);
            var hero = (HeroInfo)Empty(typeof(HeroInfo));
            hero.UniqueName = uniqueName;
            hero.CurrentLevel = level;
            hero.HeroSkill = SkillOf(spec, 1);
            hero.InstanceID = NewBattleShopID();
            hero.HiredTimeStampString = BattleShopNow.ToString();
            return hero;
        }

        private static HeroInfo OwnedHero(AccountInfo info, long heroID)
        {
            HeroInfo hero;
            return info.HeroInventory.TryGetValue(heroID.ToString(), out hero) ? hero : null;
        }

        /// <summary>The heroes a player may take into a battle (the recruits of the hero gacha and the shops).</summary>
        private List<HeroSpec> RecruitableHeroSpecs()
        {
            return SpecRows<HeroSpec>("HeroSpec_Data").Where(s => s.ActorType == ActorType.Hero && s.IsCollectable).ToList();
        }

        #endregion
    }
}
