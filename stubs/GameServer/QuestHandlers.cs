// Stand-in for the game server: achievements, daily and weekly missions (/quest/...), the mission counts other paths
// add to, and a hero's death in a dungeon (/dungeonmission/herodeath).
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
    public partial class ServerAccount
    {
        // When the daily and the weekly missions start again (CommonCalculator.NextDaily/WeeklyMissionStartTime).
        public UTCDateTime NextDailyMissionTime = UTCDateTime.MinValue;
        public UTCDateTime NextWeeklyMissionTime = UTCDateTime.MinValue;
    }

    public partial class Server
    {
        private static List<QuestSpec> QuestSpecs
        {
            get { return MailAndQuestSpecs.All<QuestSpec>("QuestSpec_Quest"); }
        }

        private void RegisterQuestHandlers()
        {
            handlers["/quest/getachievementstatus"] = request => MissionStatus(request, info => info.MissionStates);
            handlers["/quest/getdailystatus"] = request => MissionStatus(request, info => info.DailyMissionStates);
            handlers["/quest/getweeklystatus"] = request => MissionStatus(request, info => info.WeeklyMissionStates);

            // The week's missions (every weekly quest of the spec), new once the week has turned.
            handlers["/quest/resetweeklymission"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                StartMissionPeriods(account);
                return new NewWeeklyMissionStateInfo { WeeklyMissionList = new List<int>(account.Info.WeeklyMissionList) };
            };

            // A quest whose count has reached its ClearValue is cleared once (a daily one once a day, a weekly one once a
            // week, an achievement after its prior one) and gives its reward.
            handlers["/quest/clear"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                StartMissionPeriods(account);
                int questID = request.Read<QuestClearRequestInfo>().QuestId;
                QuestSpec spec = QuestSpecs.FirstOrDefault(q => q.Id == questID);
                if (spec == null)
                    throw new Refusal(ServerFailureType.NotExistQuest);

                List<int> cleared;
                Dictionary<string, int> states;
                switch (spec.Type)
                {
                    case QuestSpec.Types.Achievement:
                        cleared = info.AchievementClearList;
                        states = info.MissionStates;
                        if (spec.PriorQuestId != QuestSpec.NoPriorQuestId && !cleared.Contains(spec.PriorQuestId))
                            throw new Refusal(ServerFailureType.PriorQuestNotCleared);
                        break;
                    case QuestSpec.Types.DailyMission:
                        cleared = info.DailyMissionClearList;
                        states = info.DailyMissionStates;
                        break;
                    case QuestSpec.Types.WeeklyMission:
                        cleared = info.WeeklyMissionClearList;
                        states = info.WeeklyMissionStates;
                        if (!info.WeeklyMissionList.Contains(questID))
                            throw new Refusal(ServerFailureType.NotWeeklyMission);
                        break;
                    default:
                        throw new Refusal(ServerFailureType.NotExistQuest, "not a quest of /quest/clear: " + spec.Type);
                }
                if (cleared.Contains(questID))
                    throw new Refusal(ServerFailureType.AlreadyCleared);
                int value;
                states.TryGetValue(spec.MissionType.ToString(), out value);
                if (value < spec.ClearValue)
                    throw new Refusal(ServerFailureType.NotEnoughValue);

                QuestRewardInfo reward = GiveQuestReward(account, spec);
                cleared.Add(questID);
                info.QuestScore += spec.AchievePoint;
                // as MissionManager.ClearQuest
                if (spec.Type == QuestSpec.Types.Achievement)
                    states[spec.MissionType.ToString()] = CommonCalculator.RemainMissionCountAfterClear(spec.MissionType, value);
                else
                    CountMission(account, spec.Type == QuestSpec.Types.DailyMission ? QuestSpec.MissionTypes.CLEAR_DAILY : QuestSpec.MissionTypes.CLEAR_WEEKLY, 1);
                return reward;
            };

            // One of the party's heroes died in the dungeon: a TOTAL_HERO_DEATH mission count.
            handlers["/dungeonmission/herodeath"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var death = request.Read<DungeonHeroDeathInfo>();
                HeroInfo hero = account.Info.HeroInventory.Values.FirstOrDefault(h => h.InstanceID == death.HeroID);
                if (hero == null)
                    throw new Refusal(ServerFailureType.NoHero);
                PartyInfo party;
                bool inParty = hero.OwnerPartyID == death.PartyID
                    || (account.Info.PartyInfo.TryGetValue(death.PartyID, out party) && party.HeroList != null && party.HeroList.ContainsValue(death.HeroID));
                if (!inParty)
                    throw new Refusal(ServerFailureType.PartyInfoInvalid);
                CountMission(account, QuestSpec.MissionTypes.TOTAL_HERO_DEATH, 1);
                // A hero dead in the dungeon the party is in gets no reward at the party's return.
                if (account.PartyInDungeon != null && account.PartyInDungeon.PartyID == death.PartyID)
                    account.PartyInDungeon.DeadHeroIDs.Add(death.HeroID);
                return null;
            };
        }

        private static Dictionary<QuestSpec.MissionTypes, int> MissionStatus(Request request, Func<AccountInfo, Dictionary<string, int>> states)
        {
            ServerAccount account = request.RequireAccount();
            StartMissionPeriods(account);
            return states(account.Info).ToDictionary(p => (QuestSpec.MissionTypes)Enum.Parse(typeof(QuestSpec.MissionTypes), p.Key), p => p.Value);
        }

        /// <summary>A new day clears the daily missions' counts and clears; a new week the weekly ones and gives the week's list.</summary>
        private static void StartMissionPeriods(ServerAccount account)
        {
            UTCDateTime now = UTCDateTime.Now;
            AccountInfo info = account.Info;
            if (now >= account.NextDailyMissionTime)
            {
                info.DailyMissionStates.Clear();
                info.DailyMissionClearList.Clear();
                account.NextDailyMissionTime = CommonCalculator.NextDailyMissionStartTime(now);
            }
            if (now >= account.NextWeeklyMissionTime)
            {
                info.WeeklyMissionStates.Clear();
                info.WeeklyMissionClearList.Clear();
                info.WeeklyMissionList = WeeklyMissions();
                account.NextWeeklyMissionTime = CommonCalculator.NextWeeklyMissionStartTime(now);
            }
        }

        // The week's missions: every weekly quest of the spec.
        private static List<int> WeeklyMissions()
        {
            return QuestSpecs.Where(q => q.Type == QuestSpec.Types.WeeklyMission).Select(q => q.Id).ToList();
        }

        /// <summary>Adds to a mission's count for the achievements, the day and the week (as MissionManager.AddMissionCount).</summary>
        public static void CountMission(ServerAccount account, QuestSpec.MissionTypes type, int count)
        {
            StartMissionPeriods(account);
            AccountInfo info = account.Info;
            foreach (Dictionary<string, int> states in new[] { info.MissionStates, info.DailyMissionStates, info.WeeklyMissionStates })
            {
                int value;
                states.TryGetValue(type.ToString(), out value);
                states[type.ToString()] = value + count;
            }
        }

        private QuestRewardInfo GiveQuestReward(ServerAccount account, QuestSpec spec)
        {
            var reward = new QuestRewardInfo { RewardAmount = spec.RewardAmount };
            switch (spec.RewardType)
            {
                case QuestSpec.RewardTypes.Gold:
                case QuestSpec.RewardTypes.Gem:
                case QuestSpec.RewardTypes.Mileage:
                case QuestSpec.RewardTypes.Stamina:
                    reward.RewardType = new[] { CostType.Gold, CostType.Gem, CostType.Mileage, CostType.Stamina }[(int)spec.RewardType];
                    GiveMoney(account, MoneyOf(reward.RewardType).Value, spec.RewardAmount);
                    return reward;
                case QuestSpec.RewardTypes.RandomConsumableItem:
                case QuestSpec.RewardTypes.ConsumableItem:
                    reward.RewardType = CostType.Consumable;
                    reward.RewardItem = GiveItem(account, RewardItemOf(spec, ItemSubCategory.Invalid), spec.RewardAmount);
                    return reward;
                default:
                    // an equipment item, of that kind when random, at the quest's lowest reinforce level
                    ItemSubCategory kind = spec.RewardType == QuestSpec.RewardTypes.RandomEquipmentWeapon || spec.RewardType == QuestSpec.RewardTypes.EquipmentWeapon
                        ? ItemSubCategory.Weapon
                        : spec.RewardType == QuestSpec.RewardTypes.RandomEquipmentArmor || spec.RewardType == QuestSpec.RewardTypes.EquipmentArmor
                            ? ItemSubCategory.Armor : ItemSubCategory.Accessory;
                    reward.RewardType = CostType.Equipment;
                    reward.RewardItem = GiveItem(account, RewardItemOf(spec, kind), 1);
                    reward.RewardItem.ReinforceLevel = spec.ReinforceMin;
                    return reward;
            }
        }

        // The quest's reward item, else the first item of that kind (a consumable when Invalid) up to its MaxRarity.
        private static int RewardItemOf(QuestSpec spec, ItemSubCategory kind)
        {
            if (spec.RewardItemID != ItemGenBaseSpec.InvalidIndex)
                return spec.RewardItemID;
            return MailAndQuestSpecs.All<ItemGenBaseSpec>("ItemGenSpec_BaseItem")
                .Where(s => (kind == ItemSubCategory.Invalid ? s.ItemCategory == ItemCategory.Consumable : s.ItemSubCategory == kind) && s.Rarity <= spec.MaxRarity)
                .Select(s => s.UniqueIndex).FirstOrDefault();
        }
    }
}
