// Stand-in for the game server: the battle dungeons (/scenariodungeon/..., /weeklydungeon/..., /guerrilladungeon/...,
// /adventdungeon/..., /retrydungeon/..., /dungeonmission/...) and explorations (/exploration/...).
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    /// <summary>A party the server let into a battle dungeon, until it returns.</summary>
    public class DungeonParty
    {
        public long PartyID;
        public StageType Type;
        public string StageName;
        public List<long> HeroIDs;
        public HashSet<long> DeadHeroIDs = new HashSet<long>();
        public int HelpItemIndex;
        /// <summary>The saved party (formation) the heroes entered as, for going back to the dungeon.</summary>
        public long FormID;
    }

    public partial class ServerAccount
    {
        /// <summary>The party in a battle dungeon now (one at a time), and the last one that came back.</summary>
        public DungeonParty PartyInDungeon;
        public long LastReturnedPartyID;
        /// <summary>Rebirths paid by watching an ad (/ads/consume with rebirth) and not used yet.</summary>
        public int AdRebirthsToUse;
    }

    public partial class Server
    {
        private const int MaxDungeonPartySize = SharedConstants.MaxHeroCountInLaborParty;

        private void RegisterDungeonHandlers()
        {
            handlers["/scenariodungeon/enter"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var enter = request.Read<ScenarioDungeonEnterInfo>();
                var stage = FindStage<ScenarioDungeonStageSpec>("StageSpec_Scenario", enter.TargetStageSpec);
                if (!IsScenarioStageOpen(account.Info, stage))
                    throw new Refusal(ServerFailureType.ScenarioDungeon_NotOpenedDungeon);
                // The tutorial's first dungeon costs no acting power.
                int usedAP = enter.IsInTutorial && account.Info.ClearedScenarioDungeonStageNames.Count == 0 ? 0 : stage.RequireActingpower;
                DungeonParty party = EnterDungeon(account, StageType.Scenario, stage, enter.PartyMembers, usedAP, enter.HelpItemUniqueIndex);
                account.Info.RecentlyEnteredScenarioDungeon[stage.DungeonIndex] = stage.UniqueName;
                return new ScenarioDungeonEnterPermitInfo { PartyID = party.PartyID, UsedAP = usedAP };
            };

            handlers["/scenariodungeon/return"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var ret = request.Read<ScenarioDungeonReturnInfo>();
                var result = new ScenarioDungeonReturnPermitInfo { PartyID = ret.PartyID, PartyMembers = ret.PartyMembers, RewardItems = new List<ItemInfo>() };
                DungeonParty party = ReturnFromDungeon(account, ret.PartyID, ret.PartyMembers, StageType.Scenario);
                if (party == null)
                    return result;
                var stage = FindStage<ScenarioDungeonStageSpec>("StageSpec_Scenario", party.StageName);
                AccountInfo info = account.Info;
                bool firstClear = !info.ClearedScenarioDungeonStageNames.Contains(stage.UniqueName);
                result.TotalGold = stage.RewardGold;
                result.TotalAccountExp = stage.PlayerExpReward;
                result.TotalHeroExp = stage.HeroExpReward;
                int drops = battleAndShopRandom.Next(Math.Max(stage.RewardMin, 1), Math.Max(stage.RewardMax, Math.Max(stage.RewardMin, 1)) + 1);
                result.RewardItems.AddRange(RollDropSet(info, stage.DropSetId, drops));
                if (firstClear && stage.RewardItemId != ItemGenBaseSpec.InvalidIndex && stage.RewardItemCount > 0)
                    result.RewardItems.AddRange(PutItems(info, stage.RewardItemId, stage.RewardItemCount));
                GiveClearRewards(info, party, stage.RewardGold, stage.PlayerExpReward, stage.HeroExpReward);
                if (firstClear)
                {
                    info.ClearedScenarioDungeonStageNames.Add(stage.UniqueName);
                    var next = SpecRows<ScenarioDungeonStageSpec>("StageSpec_Scenario").FirstOrDefault(s => s.StageIndex == stage.StageIndex + 1);
                    if (next != null && !info.UnlockedScenarioDungeonStageNames.Contains(next.UniqueName))
                    {
                        info.UnlockedScenarioDungeonStageNames.Add(next.UniqueName);
                        info.UnlockedMaxScenarioDungeonStageName = next.UniqueName;
                    }
                }
                return result;
            };

            handlers["/weeklydungeon/enter"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var enter = request.Read<WeeklyDungeonEnterInfo>();
                var stage = FindStage<WeeklyDungeonStageSpec>("StageSpec_Weekly", enter.TargetStageSpec);
                if (stage.Week != BattleShopNow.DayOfWeek)
                    throw new Refusal(ServerFailureType.WeeklyDungeon_InvalidDay);
                RollWeeklyDay(account.Info);
                if (account.Info.WeeklyDungeonCleraedCount >= SharedConstants.MaxDailyDungeonClearCount)
                    throw new Refusal(ServerFailureType.WeeklyDungeon_ReachedMaxEntranceCount);
                DungeonParty party = EnterDungeon(account, StageType.Weekly, stage, enter.PartyMembers, stage.RequireActingpower, enter.HelpItemUniqueIndex);
                account.Info.RecentlyEnteredWeeklyDungeon = stage.UniqueName;
                return new WeeklyDungeonEnterPermitInfo { PartyID = party.PartyID };
            };

            handlers["/weeklydungeon/return"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var ret = request.Read<WeeklyDungeonReturnInfo>();
                AccountInfo info = account.Info;
                var result = new WeeklyDungeonReturnPermitInfo { PartyID = ret.PartyID, RewardItems = new List<ItemInfo>() };
                DungeonParty party = ReturnFromDungeon(account, ret.PartyID, ret.PartyMembers, StageType.Weekly);
                if (party != null)
                {
                    var stage = FindStage<WeeklyDungeonStageSpec>("StageSpec_Weekly", party.StageName);
                    result.RewardGold = stage.RewardGold;
                    result.TotalAccountExp = stage.PlayerExpReward;
                    result.TotalHeroExp = stage.HeroExpReward;
                    result.RewardItems.AddRange(RollDropSet(info, stage.DropSetId, 1));
                    GiveClearRewards(info, party, stage.RewardGold, stage.PlayerExpReward, stage.HeroExpReward);
                    RollWeeklyDay(info);
                    ++info.WeeklyDungeonCleraedCount;
                    info.WeeklyDungeonCleraedTime = BattleShopNow;
                }
                result.ClearCount = info.WeeklyDungeonCleraedCount;
                result.ClearedTime = info.WeeklyDungeonCleraedTime;
                return result;
            };

            // Today's clears counted again from none, once a day, for gems.
            handlers["/weeklydungeon/reset"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                RollWeeklyDay(info);
                if (info.WeeklyDungeonListRefreshed)
                    throw new Refusal(ServerFailureType.WeeklyDungeon_AlreadyRefreshed);
                PayGoods(info, CostType.Gem, SharedConstants.DailyDungeonResetGemCost);
                info.WeeklyDungeonCleraedCount = 0;
                info.WeeklyDungeonListRefreshed = true;
                return null;
            };

            handlers["/guerrilladungeon/retrieve"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                DropClosedGuerrillaDungeons(info);
                return new GuerrillaDungeonListInfo { List = info.GuerrillaDungeonOpenInfo };
            };

            handlers["/guerrilladungeon/addstage"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var add = request.Read<GuerrillaDungeonAddInfo>();
                OpenGuerrillaDungeon(info, FindStage<GuerrillaDungeonStageSpec>("StageSpec_Guerrilla", add.TargetStageSpec));
                return null;
            };

            handlers["/guerrilladungeon/enter"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var enter = request.Read<GuerrillaDungeonEnterInfo>();
                var stage = FindStage<GuerrillaDungeonStageSpec>("StageSpec_Guerrilla", enter.TargetStageSpec);
                DropClosedGuerrillaDungeons(account.Info);
                if (!account.Info.GuerrillaDungeonOpenInfo.ContainsKey(stage.UniqueName))
                    throw new Refusal(ServerFailureType.GuerrillaUnableStatusTimeOver);
                DungeonParty party = EnterDungeon(account, StageType.Guerrilla, stage, enter.PartyMembers, stage.RequireActingpower, enter.HelpItemUniqueIndex);
                account.Info.RecentlyEnteredGuerrillaDungeon = stage.UniqueName;
                return new GuerrillaDungeonEnterPermitInfo { PartyID = party.PartyID };
            };

            handlers["/guerrilladungeon/return"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var ret = request.Read<GuerrillaDungeonReturnInfo>();
                var result = new GuerrillaDungeonReturnPermitInfo { PartyID = ret.PartyID, PartyMembers = ret.PartyMembers, RewardItems = new List<ItemInfo>() };
                DungeonParty party = ReturnFromDungeon(account, ret.PartyID, ret.PartyMembers, StageType.Guerrilla);
                if (party == null)
                    return result;
                var stage = FindStage<GuerrillaDungeonStageSpec>("StageSpec_Guerrilla", party.StageName);
                result.RewardGold = stage.RewardGold;
                result.TotalAccountExp = stage.PlayerExpReward;
                result.TotalHeroExp = stage.HeroExpReward;
                result.RewardItems.AddRange(RollDropSet(account.Info, stage.DropSetId, 1));
                GiveClearRewards(account.Info, party, stage.RewardGold, stage.PlayerExpReward, stage.HeroExpReward);
                // A cleared guerrilla dungeon closes.
                account.Info.GuerrillaDungeonOpenInfo.Remove(stage.UniqueName);
                return result;
            };

            handlers["/adventdungeon/enter"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var enter = request.Read<AdventDungeonEnterInfo>();
                var stage = FindStage<AdventDungeonStageSpec>("AdventSpec_DungeonStage", enter.TargetStageSpec);
                // A stage opens when the one before it in its advent is cleared.
                var before = SpecRows<AdventDungeonStageSpec>("AdventSpec_DungeonStage").FirstOrDefault(s => s.GroupID == stage.GroupID && s.StageIndex == stage.StageIndex - 1);
                if (before != null && !account.Info.ClearedAdventDungeonStageNames.Contains(before.UniqueName))
                    throw new Refusal(ServerFailureType.AdventDungeon_NotOpenedDungeon);
                // Entered with advent tickets instead of acting power.
                int usedAP = enter.IsUseTicket ? 0 : stage.RequireActingpower;
                int tickets = enter.IsUseTicket ? Math.Max(stage.RequireActingticket, 1) : 0;
                DungeonParty party = EnterDungeon(account, StageType.AdventDungeon, stage, enter.PartyMembers, usedAP, enter.HelpItemUniqueIndex, tickets);
                return new AdventDungeonEnterPermitInfo { PartyID = party.PartyID, UsedAP = usedAP, AdventPoint = (int)account.Info.adventpoint };
            };

            handlers["/adventdungeon/return"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var ret = request.Read<AdventDungeonReturnInfo>();
                var result = new AdventDungeonReturnPermitInfo { PartyID = ret.PartyID, PartyMembers = ret.PartyMembers };
                DungeonParty party = ReturnFromDungeon(account, ret.PartyID, ret.PartyMembers, StageType.AdventDungeon);
                if (party == null)
                    return result;
                var stage = FindStage<AdventDungeonStageSpec>("AdventSpec_DungeonStage", party.StageName);
                result.TotalGold = stage.RewardGold;
                result.TotalAccountExp = stage.PlayerExpReward;
                result.TotalHeroExp = stage.HeroExpReward;
                result.TotalAdventPoint = stage.RewardPoint;
                GiveClearRewards(account.Info, party, stage.RewardGold, stage.PlayerExpReward, stage.HeroExpReward);
                account.Info.adventpoint += stage.RewardPoint;
                if (!account.Info.ClearedAdventDungeonStageNames.Contains(stage.UniqueName))
                    account.Info.ClearedAdventDungeonStageNames.Add(stage.UniqueName);
                return result;
            };

            handlers["/scenariodungeon/rebirth"] = request => Rebirth(request, request.Read<ScenarioDungeonRebirthInfo>().PartyID, request.Read<ScenarioDungeonRebirthInfo>().UseGem);
            handlers["/weeklydungeon/rebirth"] = request => Rebirth(request, request.Read<WeeklyDungeonRebirthInfo>().PartyID, request.Read<WeeklyDungeonRebirthInfo>().UseGem);
            handlers["/guerrilladungeon/rebirth"] = request => Rebirth(request, request.Read<GuerrillaDungeonRebirthInfo>().PartyID, request.Read<GuerrillaDungeonRebirthInfo>().UseGem);
            handlers["/adventdungeon/rebirth"] = request => Rebirth(request, request.Read<AdventDungeonRebirthInfo>().PartyID, request.Read<AdventDungeonRebirthInfo>().UseGem);

            // A hero of a party in a dungeon died; a party all dead comes back with nothing.
            // The party still in a dungeon (after the game was left), to go on with.
            handlers["/retrydungeon/retry"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                DungeonParty party = account.PartyInDungeon;
                // The game reloads a scenario, weekly or guerrilla dungeon, not an advent one.
                if (party == null || party.Type == StageType.AdventDungeon)
                    throw new Refusal(ServerFailureType.Dungeon_NoRecordToRetry);
                return new RetryDungeonInfo
                {
                    PartyID = party.PartyID,
                    Type = party.Type == StageType.Scenario ? RetryDungeonType.Scenario : party.Type == StageType.Weekly ? RetryDungeonType.Weekly : RetryDungeonType.Guerrilla,
                    TargetStageSpec = party.StageName,
                    PartyMembers = new List<long>(party.HeroIDs),
                    HelpItemUniqueIndex = party.HelpItemIndex,
                    FormID = party.FormID,
                };
            };

            // Gives the party in a dungeon up: it comes back with nothing.
            handlers["/retrydungeon/remove"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                if (account.PartyInDungeon == null)
                    throw new Refusal(ServerFailureType.Dungeon_NoRecordToRetry);
                FreeDungeonParty(account);
                return null;
            };

            RegisterExplorationHandlers();
        }

        private T FindStage<T>(string table, string uniqueName) where T : StageSpec, new()
        {
            T stage = SpecRows<T>(table).FirstOrDefault(s => s.UniqueName == uniqueName);
            if (stage == null)
                throw new Refusal(ServerFailureType.NoSpec);
            return stage;
        }

        // The first stage is open from the start; any other once unlocked, or once the stage before it is cleared.
        private bool IsScenarioStageOpen(AccountInfo info, ScenarioDungeonStageSpec stage)
        {
            var stages = SpecRows<ScenarioDungeonStageSpec>("StageSpec_Scenario");
            if (stage.StageIndex == stages.Min(s => s.StageIndex) || info.UnlockedScenarioDungeonStageNames.Contains(stage.UniqueName))
                return true;
            var before = stages.FirstOrDefault(s => s.StageIndex == stage.StageIndex - 1);
            return before != null && info.ClearedScenarioDungeonStageNames.Contains(before.UniqueName);
        }

        /// <summary>The party's heroes: one to five of the account's own, each once, none busy elsewhere or at work in the inn.</summary>
        private List<HeroInfo> CheckFreeParty(ServerAccount account, List<long> heroIDs)
        {
            if (heroIDs == null || heroIDs.Count == 0)
                throw new Refusal(ServerFailureType.Dungeon_NoParty);
            if (heroIDs.Count > MaxDungeonPartySize || heroIDs.Distinct().Count() != heroIDs.Count)
                throw new Refusal(ServerFailureType.Dungeon_WrongParty);
            var heroes = new List<HeroInfo>();
            foreach (long id in heroIDs)
            {
                HeroInfo hero = OwnedHero(account.Info, id);
                if (hero == null)
                    throw new Refusal(ServerFailureType.InvalidHero);
                if (hero.OwnerPartyID != 0 || InnRules.IsBusy(account.Info, id))
                    throw new Refusal(ServerFailureType.Dungeon_BusyHero);
                heroes.Add(hero);
            }
            return heroes;
        }

        private DungeonParty EnterDungeon(ServerAccount account, StageType type, StageSpec stage, List<long> heroIDs, int actingPower, int helpItemIndex, int adventTickets = 0)
        {
            List<HeroInfo> heroes = CheckFreeParty(account, heroIDs);
            if (account.PartyInDungeon != null)
                throw new Refusal(ServerFailureType.AnotherPartyExists);
            if (account.Info.stamina < actingPower)
                throw new Refusal(ServerFailureType.NotEnoughStamina);
            bool withHelpItem = helpItemIndex != ItemGenBaseSpec.InvalidIndex;
            if (withHelpItem && MiscItemCount(account.Info, helpItemIndex) < 1 || MiscItemCount(account.Info, SharedConstants.AdventTicketBaseIndex) < adventTickets)
                throw new Refusal(ServerFailureType.NotEnoughItemCount);
            PayGoods(account.Info, CostType.Stamina, actingPower);
            if (withHelpItem)
                UseHelpItem(account.Info, helpItemIndex);
            for (int i = 0; i < adventTickets; ++i)
                UseHelpItem(account.Info, SharedConstants.AdventTicketBaseIndex);
            var party = new DungeonParty
            {
                PartyID = NewBattleShopID(),
                Type = type,
                StageName = stage.UniqueName,
                HeroIDs = new List<long>(heroIDs),
                HelpItemIndex = helpItemIndex,
                FormID = account.Info.PartyInfo.Values.Where(p => p.HeroList.Values.OrderBy(id => id).SequenceEqual(heroIDs.OrderBy(id => id)))
                    .Select(p => p.InstanceID).FirstOrDefault(),
            };
            foreach (HeroInfo hero in heroes)
            {
                hero.OwnerPartyID = party.PartyID;
                hero.LastDungeonTimeString = BattleShopNow.ToString();
            }
            account.PartyInDungeon = party;
            account.Info.HasUnfinishedDungeonRecord = true;
            return party;
        }

        /// <summary>
        /// The party back from its dungeon: null when it earned nothing (all its heroes died, or it came back already),
        /// else the party, its rewards still to give.
        /// </summary>
        private DungeonParty ReturnFromDungeon(ServerAccount account, long partyID, List<long> members, StageType type)
        {
            DungeonParty party = account.PartyInDungeon;
            if (party == null || party.PartyID != partyID || party.Type != type)
            {
                if (partyID != 0 && partyID == account.LastReturnedPartyID)
                    return null;
                throw new Refusal(ServerFailureType.Dungeon_NoParty);
            }
            if (members != null && (members.Count != party.HeroIDs.Count || members.Except(party.HeroIDs).Any()))
                throw new Refusal(ServerFailureType.Dungeon_WrongParty);
            FreeDungeonParty(account);
            return party.DeadHeroIDs.Count == party.HeroIDs.Count ? null : party;
        }

        private void FreeDungeonParty(ServerAccount account)
        {
            DungeonParty party = account.PartyInDungeon;
            foreach (long id in party.HeroIDs)
            {
                HeroInfo hero = OwnedHero(account.Info, id);
                if (hero != null && hero.OwnerPartyID == party.PartyID)
                    hero.OwnerPartyID = 0;
            }
            account.PartyInDungeon = null;
            account.LastReturnedPartyID = party.PartyID;
            account.Info.HasUnfinishedDungeonRecord = false;
        }

        private void GiveClearRewards(AccountInfo info, DungeonParty party, int gold, int accountExp, int heroExp)
        {
            info.gold += gold;
            GainAccountExp(info, accountExp);
            foreach (long id in party.HeroIDs)
            {
                HeroInfo hero = OwnedHero(info, id);
                if (hero != null)
                    GainHeroExp(hero, heroExp);
            }
        }

        /// <summary>Rolls a drop set (DropSetSpec: up to four items with weights, and a weight of no drop) times times.</summary>
        private List<ItemInfo> RollDropSet(AccountInfo info, int dropSetID, int times)
        {
            var dropped = new List<ItemInfo>();
            ItemDropSetSpec set = SpecRows<ItemDropSetSpec>(SharedConstants.SpecName_DropSetSpec_Data).FirstOrDefault(s => s.id == dropSetID);
            if (set == null)
                return dropped;
            var table = new gartaVel.Engine.Gacha.GachaTable<ItemDropSetSpec.DropInfo>(battleAndShopRandom);
            foreach (var drop in new[] { new[] { set.Item1, set.Item1Count, set.Frequency1 }, new[] { set.Item2, set.Item2Count, set.Frequency2 },
                                         new[] { set.Item3, set.Item3Count, set.Frequency3 }, new[] { set.Item4, set.Item4Count, set.Frequency4 } })
            {
                if (drop[0] != ItemGenBaseSpec.InvalidIndex && drop[2] > 0 && BaseItemSpec(drop[0]) != null)
                    table.AddItem(new ItemDropSetSpec.DropInfo { itemId = drop[0], count = Math.Max(drop[1], 1) }, drop[2]);
            }
            if (set.NoDropFrequency > 0)
                table.AddItem(new ItemDropSetSpec.DropInfo { itemId = ItemGenBaseSpec.InvalidIndex }, set.NoDropFrequency);
            for (int i = 0; i < times && !table.IsEmpty; ++i)
            {
                ItemDropSetSpec.DropInfo drop = table.SelectRandomItem();
                if (drop.itemId != ItemGenBaseSpec.InvalidIndex)
                    dropped.AddRange(PutItems(info, drop.itemId, drop.count));
            }
            return dropped;
        }

        private object Rebirth(Request request, long partyID, int useGem)
        {
            ServerAccount account = request.RequireAccount();
            DungeonParty party = account.PartyInDungeon;
            if (party == null || party.PartyID != partyID)
                throw new Refusal(ServerFailureType.Dungeon_NoParty);
            if (useGem == 0)
            {
                // Free after watching an ad for it.
                if (account.AdRebirthsToUse <= 0)
                    throw new Refusal(ServerFailureType.AdvertisementCount_Zero);
                --account.AdRebirthsToUse;
            }
            else if (useGem == SharedConstants.AllRebirthGemCost)
                PayGoods(account.Info, CostType.Gem, useGem);
            else
                throw new Refusal(ServerFailureType.InvalidMoneyAmount);
            party.DeadHeroIDs.Clear();
            return null;
        }

        // A new day counts the weekly dungeon's clears (and its reset) from none.
        private void RollWeeklyDay(AccountInfo info)
        {
            UTCDateTime now = BattleShopNow;
            UTCDateTime last = info.WeeklyDungeonCleraedTime;
            if (last.Year != now.Year || last.Month != now.Month || last.Day != now.Day)
            {
                info.WeeklyDungeonCleraedCount = 0;
                info.WeeklyDungeonListRefreshed = false;
                info.WeeklyDungeonCleraedTime = now;
            }
        }

        private void DropClosedGuerrillaDungeons(AccountInfo info)
        {
            UTCDateTime now = BattleShopNow;
            foreach (var open in info.GuerrillaDungeonOpenInfo.Values.ToList())
                if (open.OpenTime.AddMinutes(open.DurationInMinute) <= now)
                    info.GuerrillaDungeonOpenInfo.Remove(open.StageSpecName);
        }

        /// <summary>Opens a guerrilla dungeon for its spec's lifetime from now; one that is open already is refused.</summary>
        private GuerrillaDungeonOpenInfo OpenGuerrillaDungeon(AccountInfo info, GuerrillaDungeonStageSpec stage)
        {
            DropClosedGuerrillaDungeons(info);
            if (info.GuerrillaDungeonOpenInfo.ContainsKey(stage.UniqueName))
                throw new Refusal(ServerFailureType.GuerrillaDungeon_OpenedDungeon);
            var open = new GuerrillaDungeonOpenInfo
            {
                StageSpecName = stage.UniqueName,
                OpenTime = BattleShopNow,
                DurationInMinute = stage.DungeonLifeTimeMin,
            };
            info.GuerrillaDungeonOpenInfo[stage.UniqueName] = open;
            return open;
        }
    }
}
