// Stand-in for the game server: the arena (/arena/...) and what the honor arena shares with it: weekly seasons
// (Server.Logic.Arena.ArenaSeasonTime), tickets, opponents from the server's other accounts and from ArenaDummySpec,
// scores, ranks and the season's reward (ArenaRankRewardSpec).
using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Base.Common.Spec;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Server.Logic.Arena;

namespace GameServer
{
    /// <summary>An account's standing in one of the two arenas.</summary>
    public class ArenaRecord
    {
        public ArenaStatusInfo Status = new ArenaStatusInfo { Ticket = SharedConstants.MaxArenaTicket };
        /// <summary>The party it last fought with, which others meet as its defence.</summary>
        public PartyInfo Party;
        public HeroInfo[] PartyHeroes;
        public ArenaPlayerInfo[] Candidates;
    }

    public partial class ServerAccount
    {
        public ArenaRecord Arena = new ArenaRecord();
        public ArenaRecord HonorArena = new ArenaRecord();
    }

    public partial class Server
    {
        // Points a won arena battle adds and a lost one takes (the honor arena's by CommonCalculator, as its opponents' list shows them).
        private const int ArenaWinPoints = 20;
        private const int ArenaLosePoints = 10;

        private ArenaSeasonTime ArenaSeason
        {
            get { return new ArenaSeasonTime(BattleAndShopClock); }
        }

        private void RegisterArenaHandlers()
        {
            handlers["/arena/status"] = request => ArenaStatus(request.RequireAccount(), false);
            handlers["/arena/enter"] = request => EnterArenaSeason(request.RequireAccount(), false);
            handlers["/arena/beginbattle"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                var begin = request.Read<ArenaBeginRequestInfo>();
                return BeginArenaBattle(account, false, begin.PartyInfo, begin.DungeonPartyInfo, begin.UseGem, begin.HelpItemUniqueIndex, null);
            };
            handlers["/arena/endbattle"] = request => EndArenaBattle(request.RequireAccount(), false, request.Read<bool>());
            handlers["/arena/refillticket"] = request => RefillArenaTickets(request.RequireAccount(), false);
            handlers["/arena/selectleaderboard"] = request =>
            {
                var select = request.Read<ArenaLeaderboardSelectRequestInfo>();
                return Leaderboard(ArenaSeason.GetCurrentSeasonID(), false, select.Start, select.End);
            };
            handlers["/arena/getpartyinfo"] = request => ArenaPlayer(ArenaAccountOf(request.Read<long>()), false);

            // The reward of the season the account last fought in, once that season is over.
            handlers["/arena/calculate"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ArenaStatusInfo status = CalculateArenaSeason(account, false);
                var reward = new ArenaRankRewardSpecManager(
                    new SpecLoader<RankingRewardData>(SharedConstants.SpecName_ArenaRankRewardSpec_RankingRewardData, true),
                    new SpecLoader<PointRewardData>(SharedConstants.SpecName_ArenaRankRewardSpec_PointRewardData, true))
                    .TryGetRewardFromRank(status.Rank, status.TotalRank);
                int gems = reward == null ? 0 : reward.GemReward;
                account.Info.cash += gems;
                return new ArenaSeasonRewardInfo { SeasonID = status.SeasonID, Rank = status.Rank, Total = status.TotalRank, GemReward = gems };
            };
        }

        private static ArenaRecord RecordOf(ServerAccount account, bool honor)
        {
            return honor ? account.HonorArena : account.Arena;
        }

        private ServerAccount ArenaAccountOf(long userID)
        {
            ServerAccount account = Accounts.Values.FirstOrDefault(a => a.Info.userId == userID);
            if (account == null)
                throw new Refusal(ServerFailureType.NonexistentAccount);
            return account;
        }

        // A ticket comes back every interval, up to the most one holds.
        private void SupplyArenaTickets(ArenaStatusInfo status, bool honor)
        {
            int max = honor ? SharedConstants.MaxHonorArenaTicket : SharedConstants.MaxArenaTicket;
            int minutes = honor ? SharedConstants.HonorArenaTicketSupplyIntervalMinutes : SharedConstants.ArenaTicketSupplyIntervalMinutes;
            while (status.Ticket < max && status.NextTicketSupplyTime <= BattleShopNow)
            {
                ++status.Ticket;
                status.NextTicketSupplyTime = status.NextTicketSupplyTime.AddMinutes(minutes);
            }
            if (status.Ticket >= max)
                status.NextTicketSupplyTime = UTCDateTime.MinValue;
        }

        private List<ServerAccount> ArenaEntrants(string seasonID, bool honor)
        {
            return Accounts.Values.Where(a => RecordOf(a, honor).Status.SeasonID == seasonID)
                .OrderByDescending(a => RecordOf(a, honor).Status.Score).ThenBy(a => a.Info.userId).ToList();
        }

        private ArenaStatusInfo ArenaStatus(ServerAccount account, bool honor)
        {
            ArenaStatusInfo status = RecordOf(account, honor).Status;
            SupplyArenaTickets(status, honor);
            List<ServerAccount> entrants = ArenaEntrants(status.SeasonID ?? ArenaSeason.GetCurrentSeasonID(), honor);
            status.TotalRank = entrants.Count;
            status.Rank = status.SeasonID == null ? -1 : entrants.IndexOf(account);
            return status;
        }

        private object EnterArenaSeason(ServerAccount account, bool honor)
        {
            ArenaSeasonTime season = ArenaSeason;
            if (season.IsMaintenanceTime())
                throw new Refusal(honor ? ServerFailureType.HonorArenaNotYetStarted : ServerFailureType.ArenaNotYetStarted);
            ArenaStatusInfo status = RecordOf(account, honor).Status;
            if (status.SeasonID == season.GetCurrentSeasonID())
                throw new Refusal(honor ? ServerFailureType.HonorArenaAlreadyJoined : ServerFailureType.ArenaAlreadyJoined);
            status.SeasonID = season.GetCurrentSeasonID();
            if (honor)
                status.HonorArenaSeasonIndex = HonorSeasonIndex(season.GetCurrentSeasonBeginTime());
            status.Score = honor ? SharedConstants.HonorArenaMinimumPoint : 0;
            status.WinningStreak = 0;
            status.LastReceiveRewardScore = 0;
            status.IsCalculated = false;
            status.CurrentInBattlePlayer = null;
            status.TimeStamp = BattleShopNow;
            return null;
        }

        /// <summary>Seasons counted by weeks from the first one (the week of 2017-01-01).</summary>
        private static int HonorSeasonIndex(UTCDateTime seasonBegin)
        {
            return (int)((seasonBegin - new UTCDateTime(2017, 1, 1, 0, 0, 0)).TotalDays / 7);
        }

        private void CheckArenaSeasonJoined(ArenaStatusInfo status, bool honor)
        {
            ArenaSeasonTime season = ArenaSeason;
            if (season.IsMaintenanceTime())
                throw new Refusal(honor ? ServerFailureType.HonorArenaNotYetStarted : ServerFailureType.ArenaNotYetStarted);
            if (status.SeasonID != season.GetCurrentSeasonID())
                throw new Refusal(honor ? ServerFailureType.HonorArenaIDInvalid : ServerFailureType.ArenaIDInvalid);
        }

        private ArenaPlayerInfo BeginArenaBattle(ServerAccount account, bool honor, PartyInfo partyInfo, long[] heroIDs, bool useGem, int helpItemIndex, ArenaPlayerInfo target)
        {
            ArenaRecord record = RecordOf(account, honor);
            ArenaStatusInfo status = ArenaStatus(account, honor);
            CheckArenaSeasonJoined(status, honor);
            if (status.CurrentInBattlePlayer != null)
                throw new Refusal(honor ? ServerFailureType.AlreadyEnteredHonorArena : ServerFailureType.AlreadyEnteredArena);
            if (partyInfo == null || partyInfo.HeroList == null || partyInfo.HeroList.Count == 0)
                throw new Refusal(ServerFailureType.PartyInfoInvalid);
            var ids = partyInfo.HeroList.Values.Concat(heroIDs ?? new long[0]).Distinct().ToList();
            if (ids.Any(id => OwnedHero(account.Info, id) == null))
                throw new Refusal(ServerFailureType.InvalidHero);
            ArenaPlayerInfo enemy;
            if (honor)
            {
                enemy = target == null || record.Candidates == null ? null : record.Candidates.FirstOrDefault(c => c.UserID == target.UserID);
                if (enemy == null)
                    throw new Refusal(ServerFailureType.HonorArenaNoSuchTargetEnemyInfo);
            }
            else
                enemy = ArenaOpponents(account, false, 1)[0];
            // The game names one refusal for both arenas' tickets.
            if (status.Ticket < 1)
                throw new Refusal(ServerFailureType.SFT_NOT_ENOUGH_TICKET);
            if (useGem && account.Info.cash < SharedConstants.ArenaTicketGemCost)
                throw new Refusal(ServerFailureType.NotEnoughGem);
            if (helpItemIndex != ItemGenBaseSpec.InvalidIndex && MiscItemCount(account.Info, helpItemIndex) < 1)
                throw new Refusal(ServerFailureType.NotEnoughItemCount);

            if (useGem)
                PayGoods(account.Info, CostType.Gem, SharedConstants.ArenaTicketGemCost);
            if (helpItemIndex != ItemGenBaseSpec.InvalidIndex)
                UseHelpItem(account.Info, helpItemIndex);
            if (status.Ticket-- == (honor ? SharedConstants.MaxHonorArenaTicket : SharedConstants.MaxArenaTicket))
                status.NextTicketSupplyTime = BattleShopNow.AddMinutes(honor ? SharedConstants.HonorArenaTicketSupplyIntervalMinutes : SharedConstants.ArenaTicketSupplyIntervalMinutes);
            record.Party = partyInfo;
            record.PartyHeroes = partyInfo.HeroList.Values.Select(id => OwnedHero(account.Info, id)).ToArray();
            status.CurrentInBattlePlayer = enemy;
            return enemy;
        }

        private object EndArenaBattle(ServerAccount account, bool honor, bool isVictory)
        {
            ArenaStatusInfo status = RecordOf(account, honor).Status;
            if (status.CurrentInBattlePlayer == null)
                throw new Refusal(ServerFailureType.HaveNotStartedYet);
            int minimum = honor ? SharedConstants.HonorArenaMinimumPoint : 0;
            if (isVictory)
            {
                ++status.WinningStreak;
                status.Score += honor ? CommonCalculator.HonorArenaVictoryRewardPoint(status.Score, status.CurrentInBattlePlayer.Score)
                    : ArenaWinPoints + Math.Min(status.WinningStreak - 1, 5) * 2;
            }
            else
            {
                status.WinningStreak = 0;
                status.Score = Math.Max(minimum, status.Score + (honor ? CommonCalculator.HonorArenaDefeatedRewardPoint(status.Score, status.CurrentInBattlePlayer.Score) : -ArenaLosePoints));
            }
            status.CurrentInBattlePlayer = null;
            if (honor)
                RecordOf(account, honor).Candidates = null;
            return null;
        }

        private ArenaStatusInfo RefillArenaTickets(ServerAccount account, bool honor)
        {
            ArenaStatusInfo status = ArenaStatus(account, honor);
            int max = honor ? SharedConstants.MaxHonorArenaTicket : SharedConstants.MaxArenaTicket;
            if (status.Ticket >= max)
                throw new Refusal(ServerFailureType.InvalidOperation);
            PayGoods(account.Info, CostType.Gem, honor ? SharedConstants.HonorArenaTicketGemCost : SharedConstants.ArenaTicketGemCost);
            status.Ticket = max;
            status.NextTicketSupplyTime = UTCDateTime.MinValue;
            return status;
        }

        /// <summary>The standing of a season that is over, to be rewarded once.</summary>
        private ArenaStatusInfo CalculateArenaSeason(ServerAccount account, bool honor)
        {
            ArenaStatusInfo status = ArenaStatus(account, honor);
            if (status.SeasonID == null || status.SeasonID == ArenaSeason.GetCurrentSeasonID())
                throw new Refusal(ServerFailureType.NotYet);
            if (status.IsCalculated)
                throw new Refusal(ServerFailureType.AlreadyCalculated);
            status.IsCalculated = true;
            status.LastReceiveRewardScore = status.Score;
            return status;
        }

        private ArenaRankerShortProfile[] Leaderboard(string seasonID, bool honor, long start, long end)
        {
            List<ServerAccount> entrants = ArenaEntrants(seasonID, honor);
            var board = new List<ArenaRankerShortProfile>();
            for (long i = Math.Max(start, 0); i <= end && i < entrants.Count; ++i)
                board.Add(RankerProfile(entrants[(int)i], honor, i));
            return board.ToArray();
        }

        private ArenaRankerShortProfile RankerProfile(ServerAccount account, bool honor, long rank)
        {
            ArenaStatusInfo status = RecordOf(account, honor).Status;
            return new ArenaRankerShortProfile
            {
                Mascot = account.Info.AccountMascot,
                Rank = rank,
                UserID = account.Info.userId,
                UserName = account.Info.name,
                Score = status.Score,
                AchievedSeasonIndex = status.HonorArenaSeasonIndex,
            };
        }

        private ArenaPlayerInfo ArenaPlayer(ServerAccount account, bool honor)
        {
            ArenaRecord record = RecordOf(account, honor);
            ArenaStatusInfo status = ArenaStatus(account, honor);
            return new ArenaPlayerInfo
            {
                UserID = account.Info.userId,
                UserName = account.Info.name,
                Score = status.Score,
                Rank = status.Rank,
                Mascot = account.Info.AccountMascot,
                Party = record.PartyHeroes ?? new HeroInfo[0],
                PartyInfo = record.Party ?? new PartyInfo(),
            };
        }

        /// <summary>
        /// Opponents for an account: the other entrants of its season that have a party, those of the closest score
        /// first, then made-up ones of ArenaDummySpec.
        /// </summary>
        private ArenaPlayerInfo[] ArenaOpponents(ServerAccount account, bool honor, int count)
        {
            ArenaStatusInfo status = RecordOf(account, honor).Status;
            var opponents = ArenaEntrants(status.SeasonID, honor)
                .Where(a => a != account && RecordOf(a, honor).PartyHeroes != null)
                .OrderBy(a => Math.Abs(RecordOf(a, honor).Status.Score - status.Score))
                .Take(count).Select(a => ArenaPlayer(a, honor)).ToList();
            var dummies = SpecRows<ArenaDummySpecData>(SharedConstants.SpecName_ArenaDummySpec_Data);
            foreach (ArenaDummySpecData dummy in dummies.OrderBy(d => battleAndShopRandom.Next()))
            {
                if (opponents.Count >= count)
                    break;
                opponents.Add(DummyArenaPlayer(dummy, status.Score));
            }
            if (opponents.Count == 0)
                throw new Refusal(ServerFailureType.NoSpec);
            return opponents.ToArray();
        }

        private ArenaPlayerInfo DummyArenaPlayer(ArenaDummySpecData dummy, int score)
        {
            var party = new PartyInfo { InstanceID = NewBattleShopID(), FormationSpecIndex = dummy.FormationID };
            var heroes = new List<HeroInfo>();
            foreach (string name in new[] { dummy.HeroUniqueName01, dummy.HeroUniqueName02, dummy.HeroUniqueName03, dummy.HeroUniqueName04, dummy.HeroUniqueName05 })
            {
                if (string.IsNullOrEmpty(name) || HeroSpecNamed(name) == null)
                    continue;
                HeroInfo hero = MakeHero(name, Math.Max(dummy.HeroLevel, 1));
                party.HeroList[heroes.Count] = hero.InstanceID;
                heroes.Add(hero);
            }
            // its mascot is its first hero's face (that hero's set and grade)
            HeroSpec face = heroes.Count > 0 ? HeroSpecNamed(heroes[0].UniqueName) : null;
            return new ArenaPlayerInfo
            {
                UserID = -party.InstanceID,
                UserName = dummy.UserName,
                Score = score,
                Rank = -1,
                IsDummy = true,
                Mascot = face == null ? null : new AccountMascotInfo { SetID = face.SetID, Grade = face.Grade },
                Party = heroes.ToArray(),
                PartyInfo = party,
            };
        }
    }
}
