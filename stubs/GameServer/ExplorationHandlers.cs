// Stand-in for the game server: explorations (/exploration/...): a party away for the region's running time.
using System;
using System.Linq;
using gartaVel.Engine.Gacha;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        private void RegisterExplorationHandlers()
        {
            handlers["/exploration/start"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                var start = request.Read<StartExplorationRequestInfo>();
                ExplorationSpec spec = SpecRows<ExplorationSpec>(SharedConstants.SpecName_ExplorationSpec).FirstOrDefault(s => s.UniqueIndex == start.ExplorationId);
                if (spec == null)
                    throw new Refusal(ServerFailureType.NoSpec);
                if (!info.UnlockedExplorationRegions.Contains(spec.UniqueIndex))
                    throw new Refusal(ServerFailureType.LockedExploration);
                if (info.PartiesInExploration.Any(e => e.ExplorationIndex == spec.UniqueIndex))
                    throw new Refusal(ServerFailureType.AnotherPartyExists);
                if (start.PartyMembers == null || start.PartyMembers.Count == 0 || start.PartyMembers.Count > SharedConstants.MaxHeroCountInLaborParty)
                    throw new Refusal(ServerFailureType.InvalidExplorationPartyMemberCount);
                var heroes = CheckFreeParty(account, start.PartyMembers);
                if (info.gold < spec.GoldCost)
                    throw new Refusal(ServerFailureType.NotEnoughGold);
                if (start.HelpItemIndex != ItemGenBaseSpec.InvalidIndex && MiscItemCount(info, start.HelpItemIndex) < 1)
                    throw new Refusal(ServerFailureType.NotEnoughItemCount);
                PayGoods(info, CostType.Gold, spec.GoldCost);
                if (start.HelpItemIndex != ItemGenBaseSpec.InvalidIndex)
                    UseHelpItem(info, start.HelpItemIndex);
                var exploration = new ExplorationInfo
                {
                    InstanceID = NewBattleShopID(),
                    ExplorationIndex = spec.UniqueIndex,
                    PartyMembers = start.PartyMembers,
                    StartedTime = BattleShopNow,
                    EndTime = BattleShopNow.AddMinutes(spec.RunningTimeMin),
                    HelpItemIndex = start.HelpItemIndex,
                    UsedGold = spec.GoldCost,
                };
                foreach (HeroInfo hero in heroes)
                    hero.OwnerPartyID = exploration.InstanceID;
                info.PartiesInExploration.Add(exploration);
                return exploration;
            };

            // Back at its end time, or sooner for the gems the time left costs (free while the exploration tutorial plays, as
            // the client asks it: UiExplorationRegionSpot.OnImmediatelyCompleteButtonClicked).
            handlers["/exploration/finish"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var finish = request.Read<FinishExplorationRequestInfo>();
                ExplorationInfo exploration = FindExploration(info, finish.ExplorationId);
                ExplorationSpec spec = SpecRows<ExplorationSpec>(SharedConstants.SpecName_ExplorationSpec).First(s => s.UniqueIndex == exploration.ExplorationIndex);
                int secondsLeft = (int)(exploration.EndTime - BattleShopNow).TotalSeconds;
                if (secondsLeft > 0 && !(info.CurrentTutorialName == TutorialNames.ExplorationTutorial && !info.IsExplorationTutoCleared))
                {
                    if (finish.GemCost <= 0)
                        throw new Refusal(ServerFailureType.FinishTimeIsNotYetCome);
                    if (finish.GemCost < CommonCalculator.GetImmediatelyCompleteGemCost(WorkType.Exploration, secondsLeft, spec.RunningTimeMin * 60))
                        throw new Refusal(ServerFailureType.TooLowGemCostToImmediatelyComplete);
                    PayGoods(info, CostType.Gem, finish.GemCost);
                }
                EndExploration(info, exploration);
                var result = new ExplorationResultInfo
                {
                    EarnedPlayerExp = spec.PlayerExp,
                    EarnedHeroExp = spec.HeroExp,
                    EarnedExplorationPoint = spec.RewardExplorationPoint,
                    RewardItems = RollDropSet(info, spec.DropSetID, SharedConstants.ExplorationDropsetTotalCount),
                };
                GainAccountExp(info, spec.PlayerExp);
                foreach (long id in exploration.PartyMembers)
                {
                    HeroInfo hero = OwnedHero(info, id);
                    if (hero != null)
                        GainHeroExp(hero, spec.HeroExp);
                }
                result.FoundGuerrillaStageUniqueName = FindGuerrillaDungeon(info, spec);
                return result;
            };

            // Called back before its end: nothing earned, the gold not given back.
            handlers["/exploration/cancel"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                EndExploration(info, FindExploration(info, request.Read<CancelExplorationRequestInfo>().ExplorationId));
                return null;
            };
        }

        private static ExplorationInfo FindExploration(AccountInfo info, long instanceID)
        {
            ExplorationInfo exploration = info.PartiesInExploration.FirstOrDefault(e => e.InstanceID == instanceID);
            if (exploration == null)
                throw new Refusal(ServerFailureType.NoExplorationInfo);
            return exploration;
        }

        private static void EndExploration(AccountInfo info, ExplorationInfo exploration)
        {
            info.PartiesInExploration.Remove(exploration);
            foreach (long id in exploration.PartyMembers)
            {
                HeroInfo hero = OwnedHero(info, id);
                if (hero != null && hero.OwnerPartyID == exploration.InstanceID)
                    hero.OwnerPartyID = 0;
            }
        }

        // With the region's chance, the exploration finds one of its event's guerrilla dungeons (weighted), which opens.
        private string FindGuerrillaDungeon(AccountInfo info, ExplorationSpec spec)
        {
            if (battleAndShopRandom.NextDouble() >= spec.FindGuerrillaProbability)
                return null;
            var table = new GachaTable<ExplorationEventFindGuerrillaSpec>(battleAndShopRandom);
            foreach (var found in SpecRows<ExplorationEventFindGuerrillaSpec>(SharedConstants.SpecName_ExplorationFindDungeonEventSpec))
                if (found.DungeonEventId == spec.TargetGuerrillaEventId && found.Frequency > 0)
                    table.AddItem(found, found.Frequency);
            if (table.IsEmpty)
                return null;
            string name = table.SelectRandomItem().GuerrillaStageUniqueName;
            var stage = SpecRows<GuerrillaDungeonStageSpec>("StageSpec_Guerrilla").FirstOrDefault(s => s.UniqueName == name);
            DropClosedGuerrillaDungeons(info);
            if (stage == null || info.GuerrillaDungeonOpenInfo.ContainsKey(name))
                return null;
            OpenGuerrillaDungeon(info, stage);
            return name;
        }
    }
}
