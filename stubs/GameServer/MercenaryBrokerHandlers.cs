// Stand-in for the game server: the mercenary broker (/mercenarybroker/...), its offers from MercenaryBrokerSpec_Data.
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterMercenaryBrokerHandlers()
        {
            // New special offers: for free once the day's offers are over, or at once for the refresh's gems.
            handlers["/mercenarybroker/update"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int usedGem = request.Read<MercenaryBrokerUpdateInfo>().UsedGem;
                MercenaryBrokerInfo broker = info.MercenaryBroker ?? new MercenaryBrokerInfo { TradeIds = new List<int>() };
                UTCDateTime now = UTCDateTime.Now;
                if (usedGem == 0 ? now < broker.NextUpdateTime : usedGem != SharedConstants.MercenaryBrokerRefreshGemCost)
                    throw new Refusal(ServerFailureType.MercenaryBroker_WrongGemForUpdate);
                InnRules.Pay(info, CostType.Gem, usedGem);
                if (now >= broker.NextUpdateTime)
                    broker.NextUpdateTime = CommonCalculator.NextDailyMissionStartTime(now);
                broker.TradeIds = InnRules.DrawSpecialOffers();
                info.MercenaryBroker = broker;
                return new MercenaryBrokerUpdatePermitInfo { UsedGem = usedGem, Info = broker };
            };

            // Heroes that meet the offer's grade and conditions leave the inn (and their parties) for its rewards: honor
            // points by grade and level, gold, gems and stamina for each hero, and the offer's item. At least four heroes stay.
            handlers["/mercenarybroker/trade"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var trade = request.Read<MercenaryTradeRequestInfo>();
                MercenaryBrokerSpec spec = InnRules.MercenaryOffers.FirstOrDefault(s => s.UniqueID == trade.TradeId);
                bool special = trade.TradeId != InnRules.AlwaysOfferedTrade;
                if (spec == null || special && (info.MercenaryBroker == null || !info.MercenaryBroker.TradeIds.Contains(trade.TradeId)))
                    throw new Refusal(ServerFailureType.MercenaryBroker_InvalidTradeId);
                if (special && UTCDateTime.Now >= info.MercenaryBroker.NextUpdateTime)
                    throw new Refusal(ServerFailureType.InvalidTradeTime);
                List<HeroInfo> heroes = InnRules.FreeHeroes(info, trade.HeroListToTrade);
                if (info.HeroInventory.Count - heroes.Count < InnRules.MinimumResidentHeroCount)
                    throw new Refusal(ServerFailureType.MercenaryBroker_MinimumHeroCountLimit);
                if (!heroes.All(h => InnRules.MeetsOffer(spec, h)))
                    throw new Refusal(ServerFailureType.HeroNotMatchedForTradeMercenaryBroker);

                var result = new MercenaryTradeResultInfo
                {
                    HonorPoint = heroes.Sum(h => CommonCalculator.TradeHeroRewardHonorPoint(spec, InnRules.SpecOf(h).Grade, h.CurrentLevel)),
                    Gold = spec.Gold * heroes.Count,
                    Gem = spec.Gem * heroes.Count,
                    Stamina = spec.Stamina * heroes.Count,
                    AdditionalRewards = new List<ItemInfo>(),
                };
                if (spec.RewardItemId != 0)
                    result.AdditionalRewards.Add(InnRules.AddMisc(info, spec.RewardItemId, 1));
                info.mileage += result.HonorPoint;
                info.gold += result.Gold;
                info.cash += result.Gem;
                info.stamina += result.Stamina;

                foreach (HeroInfo hero in heroes)
                {
                    info.HeroInventory.Remove(info.HeroInventory.First(p => p.Value == hero).Key);
                    foreach (PartyInfo party in info.PartyInfo.Values)
                        foreach (int slot in party.HeroList.Where(p => p.Value == hero.InstanceID).Select(p => p.Key).ToList())
                            party.HeroList.Remove(slot);
                }
                return result;
            };
        }
    }

    internal static partial class InnRules
    {
        /// <summary>The offer always on the broker's list; the others are drawn.</summary>
        public const int AlwaysOfferedTrade = 1;

        /// <summary>The honor heroes' offer (heroes up to Rare).</summary>
        public const int HonorTrade = 1000;

        /// <summary>The heroes that must stay in the inn after a trade (UiWinMercenaryTrade).</summary>
        public const int MinimumResidentHeroCount = 4;

        private static List<MercenaryBrokerSpec> mercenaryOffers;

        public static List<MercenaryBrokerSpec> MercenaryOffers
        {
            get { return mercenaryOffers ?? (mercenaryOffers = Table<MercenaryBrokerSpec>(SharedConstants.SpecName_MercenaryBrokerSpec)); }
        }

        /// <summary>The special offers of a day, drawn by their frequency.</summary>
        public static List<int> DrawSpecialOffers()
        {
            return Draw(MercenaryOffers.Where(s => s.UniqueID != AlwaysOfferedTrade), s => s.Frequency, SharedConstants.SpecialMercenaryListCount)
                .Select(s => s.UniqueID).ToList();
        }

        /// <summary>A broker with the day's offers, until the next day's.</summary>
        public static MercenaryBrokerInfo NewMercenaryBroker()
        {
            return new MercenaryBrokerInfo { TradeIds = DrawSpecialOffers(), NextUpdateTime = CommonCalculator.NextDailyMissionStartTime(UTCDateTime.Now) };
        }

        /// <summary>The offer's grade and conditions, as UiWinMercenaryTrade filters its candidates.</summary>
        public static bool MeetsOffer(MercenaryBrokerSpec offer, HeroInfo hero)
        {
            HeroSpec spec = SpecOf(hero);
            bool grade = offer.UniqueID == HonorTrade ? spec.Grade <= HeroGrade.Rare : spec.Grade >= offer.Grade;
            return grade && Meets(offer.Condition1, offer.ConditionValue1, hero, spec) && Meets(offer.Condition2, offer.ConditionValue2, hero, spec);
        }

        private static bool Meets(MercenaryConditionType type, float value, HeroInfo hero, HeroSpec spec)
        {
            switch (type)
            {
                case MercenaryConditionType.DoNotCare:
                case MercenaryConditionType.None:
                    return true;
                case MercenaryConditionType.BuildClass:
                    return Mastery(hero.BuildPoint, spec.BuildPoint) >= value;
                case MercenaryConditionType.BlacksmithClass:
                    return Mastery(hero.BlacksmithPoint, spec.BlacksmithPoint) >= value;
                case MercenaryConditionType.ExploreClass:
                    return Mastery(hero.ExplorationPoint, spec.ExplorationPoint) >= value;
                case MercenaryConditionType.CookClass:
                    return Mastery(hero.CookPoint, spec.CookPoint) >= value;
                case MercenaryConditionType.AlchemistClass:
                    return Mastery(hero.AlchemyPoint, spec.AlchemyPoint) >= value;
                case MercenaryConditionType.ClericJob:
                    return spec.HeroClassType == ClassType.CLERIC;
                case MercenaryConditionType.WarriorJob:
                    return spec.HeroClassType == ClassType.ASSASSIN;
                case MercenaryConditionType.WizardJob:
                    return spec.HeroClassType == ClassType.WIZARD;
                case MercenaryConditionType.KnightJob:
                    return spec.HeroClassType == ClassType.KNIGHT;
                case MercenaryConditionType.ArcherJob:
                    return spec.HeroClassType == ClassType.ARCHER;
                case MercenaryConditionType.MaleGender:
                    return spec.GenderType == GenderType.MALE;
                case MercenaryConditionType.FemaleGender:
                    return spec.GenderType == GenderType.FEMALE;
                case MercenaryConditionType.Level:
                    return hero.CurrentLevel >= value;
                case MercenaryConditionType.HonorRequirement:
                    return spec.UniqueName.Contains("Honor") && hero.CurrentLevel == spec.MaxLevel;
                case MercenaryConditionType.RegendaryRequirement:
                    return spec.EvolutionLevel == 4 && hero.CurrentLevel == spec.MaxLevel;
                // The battle stats need the client's parameter formulas; the client's own filter checks them.
                case MercenaryConditionType.Attack:
                case MercenaryConditionType.PhysicalDefence:
                case MercenaryConditionType.ArcaneDefence:
                case MercenaryConditionType.Accuracy:
                case MercenaryConditionType.MaxHP:
                case MercenaryConditionType.AgilityPoint:
                    return true;
                default:
                    return false;
            }
        }
    }
}
