// Stand-in for the game server: the advent's quests (/adventquest/...) and the item collect event (/collectevent/...).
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
        /// <summary>The item collect event (off until set); the client sees it in AccountInfo.EventInfo.</summary>
        public ItemCollectEventInfo ItemCollectEvent = new ItemCollectEventInfo();

        // The event item a prop in the tavern gives (PropActor.OnEventPropClicked).
        private const int CollectEventItem = 1000003;

        private readonly Random dropRandom = new Random();

        private void RegisterAdventAndCollectHandlers()
        {
            // The group's next quest (after the last cleared; the last one again when it repeats) is started.
            handlers["/adventquest/start"] = request =>
            {
                AdventQuestInfo advent = AdventQuest(request.RequireAccount());
                int questID = request.Read<StartAdventQuestInfo>().QuestID;
                AdventQuestSpec spec = AdventQuestSpecOf(advent.GroupID, questID);
                if (advent.ClearedQuests.Contains(questID) && !spec.Repeat)
                    throw new Refusal(ServerFailureType.AlreadyCleared);
                if (questID != NextAdventQuest(advent))
                    throw new Refusal(ServerFailureType.PriorQuestNotCleared);
                if (advent.CurrentQuest.CurrentQuestIndex != 0)
                    throw new Refusal(ServerFailureType.InvalidOperation, "an advent quest is running");
                advent.CurrentQuest = new CurrentAdventQuestInfo { QuestType = spec.RequestType, CurrentQuestIndex = questID };
                return null;
            };

            // The running quest is done when the items it asks are held (they are given) or its rare count is reached;
            // its drop set gives the rewards, and a rare quest's first clear FirstFinishRewardGem.
            handlers["/adventquest/complete"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AdventQuestInfo advent = AdventQuest(account);
                int questID = request.Read<CompleteAdventQuestInfo>().QuestID;
                if (questID == 0 || questID != advent.CurrentQuest.CurrentQuestIndex)
                    throw new Refusal(ServerFailureType.InvalidOperation, "not the running advent quest");
                AdventQuestSpec spec = AdventQuestSpecOf(advent.GroupID, questID);
                if (spec.RequestType == AdventQuestType.GatheringOrder)
                {
                    var gathering = MailAndQuestSpecs.All<AdventBaseQuestSpec>("AdventSpec_QuestTypeBase").FirstOrDefault(s => s.UniqueID == spec.RequestTypeBase);
                    if (gathering == null)
                        throw new Refusal(ServerFailureType.NoSpec);
                    var wanted = new[]
                    {
                        Tuple.Create(gathering.ItemID_01, gathering.Num_01), Tuple.Create(gathering.ItemID_02, gathering.Num_02),
                        Tuple.Create(gathering.ItemID_03, gathering.Num_03), Tuple.Create(gathering.ItemID_04, gathering.Num_04),
                        Tuple.Create(gathering.ItemID_05, gathering.Num_05),
                    }.Where(w => w.Item1 != ItemGenBaseSpec.InvalidIndex && w.Item2 > 0).ToList();
                    if (wanted.Any(w => MiscItemCount(account, w.Item1) < w.Item2))
                        throw new Refusal(ServerFailureType.NotEnoughMaterial);
                    foreach (var w in wanted)
                        TakeMiscItem(account, w.Item1, w.Item2);
                }
                else
                {
                    var rare = MailAndQuestSpecs.All<AdventRareQuestSpec>("AdventSpec_QuestTypeRare").FirstOrDefault(s => s.UniqueID == spec.RequestTypeRare);
                    if (rare == null)
                        throw new Refusal(ServerFailureType.NoSpec);
                    if (advent.CurrentQuest.CurrentProgress < rare.ClearConditionNum)
                        throw new Refusal(ServerFailureType.NotEnoughValue);
                    if (!advent.ClearedQuests.Contains(questID) && spec.FirstFinishRewardGem > 0)
                        GiveMoney(account, MoneyTypes.Gem, spec.FirstFinishRewardGem);
                }

                var result = new CompleteAdventQuestResultInfo { Rewards = new List<ItemInfo>() };
                ItemDropSetSpec.DropInfo? drop = Drop(spec.DropSetId);
                if (drop != null)
                    result.Rewards.Add(GiveItem(account, drop.Value.itemId, drop.Value.count));
                if (!advent.ClearedQuests.Contains(questID))
                    advent.ClearedQuests.Add(questID);
                advent.CurrentQuest = new CurrentAdventQuestInfo();
                return result;
            };

            // The event item the tavern's event prop gives, while the event lasts.
            handlers["/collectevent/getitem"] = request =>
            {
                ServerAccount account = CollectEventAccount(request);
                GiveItem(account, CollectEventItem, 1);
                return null;
            };

            // A reward of CollectEvent_Data for its collected items (they are given), once unless it repeats.
            handlers["/collectevent/getreward"] = request =>
            {
                ServerAccount account = CollectEventAccount(request);
                int id = request.Read<int>();
                CollectEventSpec spec = MailAndQuestSpecs.All<CollectEventSpec>("CollectEvent_Data").FirstOrDefault(s => s.UniqueID == id);
                CollectEventRewardSpec reward = spec == null ? null
                    : MailAndQuestSpecs.All<CollectEventRewardSpec>("CollectEvent_Reward").FirstOrDefault(r => r.RewardID == spec.RewardID);
                if (reward == null)
                    throw new Refusal(ServerFailureType.NoSpec, "no collect event reward " + id);
                List<int> received = account.Info.CollectEventReceivedRewards;
                if (received.Contains(id) && !spec.Repeat)
                    throw new Refusal(ServerFailureType.AlreadyReceivedEventReward);
                var wanted = new[]
                {
                    Tuple.Create(spec.CollectItemID_01, spec.Count_01), Tuple.Create(spec.CollectItemID_02, spec.Count_02),
                    Tuple.Create(spec.CollectItemID_03, spec.Count_03),
                }.Where(w => w.Item1 != ItemGenBaseSpec.InvalidIndex && w.Item2 > 0).ToList();
                if (wanted.Any(w => MiscItemCount(account, w.Item1) < w.Item2))
                    throw new Refusal(ServerFailureType.NotEnoughMaterial);

                MoneyTypes? money = MoneyOf(reward.RewardType);
                if (money != null)
                    GiveMoney(account, money.Value, reward.RewardAmount);
                else if (reward.RewardType == CostType.Hero)
                {
                    HeroSpec hero = MailAndQuestSpecs.All<HeroSpec>("HeroSpec_Data").FirstOrDefault(h => h.ActorType == ActorType.Hero && h.Grade == reward.RewardHeroGrade);
                    if (hero == null)
                        throw new Refusal(ServerFailureType.NoSpec, "no hero of grade " + reward.RewardHeroGrade);
                    HeroInfo newHero = NewHero(account, hero.UniqueName);
                    account.Info.HeroInventory[newHero.InstanceID.ToString()] = newHero;
                }
                else
                {
                    ItemGenBaseSpec item = MailAndQuestSpecs.All<ItemGenBaseSpec>("ItemGenSpec_BaseItem").FirstOrDefault(s =>
                        s.ItemCategory == reward.RewardItemCategory && s.ItemSubCategory == reward.RewardItemSubCategory && s.Rarity == reward.RewardItemRarity);
                    if (item == null)
                        throw new Refusal(ServerFailureType.NoSpec, "no reward item");
                    GiveItem(account, item.UniqueIndex, reward.RewardAmount);
                }
                foreach (var w in wanted)
                    TakeMiscItem(account, w.Item1, w.Item2);
                if (!received.Contains(id))
                    received.Add(id);
                return null;
            };
        }

        /// <summary>The advent group now open (AdventTimeSpec_Data from its open date for the preparation and the advent's hours), else -1.</summary>
        private static int CurrentAdventGroup()
        {
            UTCDateTime now = UTCDateTime.Now;
            int group = -1;
            foreach (AdventTimeSpec time in MailAndQuestSpecs.All<AdventTimeSpec>("AdventTimeSpec_Data"))
            {
                AdventSpec spec = MailAndQuestSpecs.All<AdventSpec>("AdventSpec_Data").FirstOrDefault(s => s.UniqueID == time.AdventIndex);
                UTCDateTime open = UTCDateTime.Parse(time.AdventOpenDate);
                if (spec != null && open <= now && now <= open.AddHours(spec.PreparatoryTime + spec.AdventTime))
                    group = time.AdventIndex;
            }
            return group;
        }

        // The account's advent quests, begun again when a new advent group opens.
        private static AdventQuestInfo AdventQuest(ServerAccount account)
        {
            int group = CurrentAdventGroup();
            if (group < 0)
                throw new Refusal(ServerFailureType.NoEventInfo, "no advent open");
            AdventQuestInfo advent = account.Info.AdventQuestInfo;
            if (advent.GroupID != group || advent.ClearedQuests == null || advent.CurrentQuest == null)
            {
                advent.GroupID = group;
                advent.ClearedQuests = new List<int>();
                advent.CurrentQuest = new CurrentAdventQuestInfo();
            }
            return advent;
        }

        private static AdventQuestSpec AdventQuestSpecOf(int group, int questID)
        {
            AdventQuestSpec spec = MailAndQuestSpecs.All<AdventQuestSpec>("AdventSpec_DungeonQuest").FirstOrDefault(q => q.QuestGroupID == group && q.QuestID == questID);
            if (spec == null)
                throw new Refusal(ServerFailureType.NotExistQuest);
            return spec;
        }

        // As AdventQuestDataManager.NextQuestIndex: after the last cleared, at most the group's last.
        private static int NextAdventQuest(AdventQuestInfo advent)
        {
            int last = MailAndQuestSpecs.All<AdventQuestSpec>("AdventSpec_DungeonQuest").Where(q => q.QuestGroupID == advent.GroupID)
                .Select(q => q.QuestID).DefaultIfEmpty(0).Max();
            return Math.Min(advent.ClearedQuests.DefaultIfEmpty(0).Max() + 1, last);
        }

        // One draw of the drop set by its frequencies (none when NoDropFrequency is drawn or there is no such set).
        private ItemDropSetSpec.DropInfo? Drop(int dropSetID)
        {
            ItemDropSetSpec set = MailAndQuestSpecs.All<ItemDropSetSpec>("DropSetSpec_Data").FirstOrDefault(s => s.id == dropSetID);
            if (set == null)
                return null;
            var drops = new[]
            {
                Tuple.Create(set.Item1, set.Item1Count, set.Frequency1), Tuple.Create(set.Item2, set.Item2Count, set.Frequency2),
                Tuple.Create(set.Item3, set.Item3Count, set.Frequency3), Tuple.Create(set.Item4, set.Item4Count, set.Frequency4),
            }.Where(d => d.Item1 != ItemGenBaseSpec.InvalidIndex && d.Item3 > 0).ToList();
            int draw = dropRandom.Next(drops.Sum(d => d.Item3) + Math.Max(0, set.NoDropFrequency));
            foreach (var d in drops)
            {
                if (draw < d.Item3)
                    return new ItemDropSetSpec.DropInfo { itemId = d.Item1, count = Math.Max(1, d.Item2) };
                draw -= d.Item3;
            }
            return null;
        }

        // The account, while the collect event lasts (the account's EventInfo then shows it).
        private ServerAccount CollectEventAccount(Request request)
        {
            ServerAccount account = request.RequireAccount();
            account.Info.EventInfo.ItemCollectEventInfo = ItemCollectEvent;
            if (!ItemCollectEvent.IsEvent)
                throw new Refusal(ServerFailureType.NoEventInfo);
            if (UTCDateTime.Now > ItemCollectEvent.GMTEndTime)
                throw new Refusal(ServerFailureType.AlreadyTerminatedEvent);
            return account;
        }
    }
}
