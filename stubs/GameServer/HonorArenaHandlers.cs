// Stand-in for the game server: the honor arena (/honorarena/...): the arena's seasons and battles against a list of
// matched opponents, honor points as the season's reward, and the records of past seasons' winners.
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

namespace GameServer
{
    /// <summary>The winner of an honor arena season that is over, as it stood then.</summary>
    public class HonorSeasonWinner
    {
        public string SeasonID;
        public ArenaRankerShortProfile Profile;
        public HeroInfo[] Party;
        public HeroGrade Grade;
    }

    public partial class ServerAccount
    {
        public int HonorArenaPaidRefreshes;
    }

    public partial class Server
    {
        private const int HonorArenaCandidateCount = 3;
        private readonly List<HonorSeasonWinner> honorSeasonWinners = new List<HonorSeasonWinner>();
        private HonorArenaWinnerMascotInfo honorArenaWinnerMascot = new HonorArenaWinnerMascotInfo();

        private void RegisterHonorArenaHandlers()
        {
            handlers["/honorarena/status"] = request => ArenaStatus(request.RequireAccount(), true);
            handlers["/honorarena/enter"] = request => EnterArenaSeason(request.RequireAccount(), true);
            handlers["/honorarena/refillticket"] = request => RefillArenaTickets(request.RequireAccount(), true);
            handlers["/honorarena/endbattle"] = request => EndArenaBattle(request.RequireAccount(), true, request.Read<bool>());
            handlers["/honorarena/getpartyinfo"] = request => ArenaPlayer(ArenaAccountOf(request.Read<long>()), true);
            handlers["/honorarena/selectleaderboard"] = request =>
            {
                var select = request.Read<ArenaLeaderboardSelectRequestInfo>();
                return Leaderboard(ArenaSeason.GetCurrentSeasonID(), true, select.Start, select.End);
            };

            handlers["/honorarena/beginbattle"] = request =>
            {
                var begin = request.Read<HonorArenaBeginRequestInfo>();
                return BeginArenaBattle(request.RequireAccount(), true, begin.PartyInfo, begin.DungeonPartyInfo, begin.UseGem, begin.HelpItemUniqueIndex, begin.MatchingTargetUser);
            };

            handlers["/honorarena/getmatching"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                CheckArenaSeasonJoined(account.HonorArena.Status, true);
                if (account.HonorArena.Candidates == null)
                    account.HonorArena.Candidates = ArenaOpponents(account, true, HonorArenaCandidateCount);
                return new HonorArenaMatchingCandidatesInfo { Candidates = account.HonorArena.Candidates };
            };

            handlers["/honorarena/checkfreerefreshcount"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                RefillHonorArenaFreeRefreshes(request.Account);
                return new HonorArenaFreeRefreshMatchingCountCheckInfo { Count = info.HonorArenaFreeMatchingListRefreshCount, NextRefreshTime = info.HonorArenaNextFreeMatchingListRefreshCountRefillTime };
            };

            // New opponents: free a few times a day, then for gems, twice as many each time.
            handlers["/honorarena/refreshmatching"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                AccountInfo info = account.Info;
                CheckArenaSeasonJoined(account.HonorArena.Status, true);
                RefillHonorArenaFreeRefreshes(account);
                if (info.HonorArenaFreeMatchingListRefreshCount > 0)
                    --info.HonorArenaFreeMatchingListRefreshCount;
                else
                {
                    PayGoods(info, CostType.Gem, SharedConstants.HonorArenaMatchingListRefreshCostGem << Math.Min(account.HonorArenaPaidRefreshes, 16));
                    ++account.HonorArenaPaidRefreshes;
                }
                account.HonorArena.Candidates = ArenaOpponents(account, true, HonorArenaCandidateCount);
                return new HonorArenaRefreshMatchingResultInfo
                {
                    ResultGem = info.cash,
                    ResultFreeRefreshCount = info.HonorArenaFreeMatchingListRefreshCount,
                    NextRefreshTime = info.HonorArenaNextFreeMatchingListRefreshCountRefillTime,
                };
            };

            handlers["/honorarena/calculate"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                ArenaStatusInfo status = CalculateArenaSeason(account, true);
                var reward = new HonorArenaRankRewardSpecManager(
                    new SpecLoader<HonorArenaRankingRewardSpec>(SharedConstants.SpecName_HonorArenaRankRewardSpec_RankingRewardData, true),
                    new SpecLoader<HonorArenaPointRewardSpec>(SharedConstants.SpecName_HonorArenaRankRewardSpec_PointRewardData, true))
                    .TryGetRewardFromRank(status.Rank, status.TotalRank);
                int points = reward == null ? 0 : reward.HonorPointReward;
                account.Info.mileage += points;
                return new HonorArenaSeasonRewardInfo { SeasonID = status.SeasonID, Rank = status.Rank, Total = status.TotalRank, HonorPointReward = points };
            };

            handlers["/honorarena/rankersof5weeks"] = request =>
                HonorSeasonWinners().Take(5).Select(w => w.Profile).ToArray();

            handlers["/honorarena/rankersofthegrade"] = request =>
            {
                HeroGrade grade = request.Read<HeroGrade>();
                return new HonorArenaRankerListInfo { RankerList = HonorSeasonWinners().Where(w => w.Grade == grade).Select(w => w.Profile).ToArray() };
            };

            handlers["/honorarena/rankerpartyoftheseason"] = request =>
            {
                int seasonIndex = request.Read<int>();
                HonorSeasonWinner winner = HonorSeasonWinners().FirstOrDefault(w => w.Profile.AchievedSeasonIndex == seasonIndex);
                if (winner == null)
                    throw new Refusal(ServerFailureType.HonorArenaNotWinner);
                return new HonorArenaRankerPartyInfo { Mascot = winner.Profile.Mascot, UserName = winner.Profile.UserName, Party = winner.Party };
            };

            // The super grand slammer: the one who won the seasons of most grades.
            handlers["/honorarena/getsupergrandslammer"] = request =>
            {
                HonorSeasonWinner best = HonorSeasonWinners().GroupBy(w => w.Profile.UserID)
                    .OrderByDescending(g => g.Select(w => w.Grade).Distinct().Count()).Select(g => g.First()).FirstOrDefault();
                if (best == null)
                    throw new Refusal(ServerFailureType.HonorArenaNoSuperGrandSlammer);
                best.Profile.IsSuperGrandSlam = true;
                return best.Profile;
            };

            handlers["/honorarena/getsupergrandslamparty"] = request =>
            {
                long userID = request.RequireAccount().Info.userId;
                var won = HonorSeasonWinners().Where(w => w.Profile.UserID == userID).ToList();
                if (won.Count == 0)
                    throw new Refusal(ServerFailureType.HonorArenaNotSuperGrandSlammer);
                var records = new Dictionary<HeroGrade, HeroInfo[]>();
                foreach (HonorSeasonWinner w in won)
                    if (!records.ContainsKey(w.Grade))
                        records[w.Grade] = w.Party;
                return new HonorArenaSuperGrandSlamRankerParyInfo { PartyRecords = records };
            };

            // A season's winner picks the rune sold in the honor shop in its name for a week.
            handlers["/honorarena/setsupergrandslamrune"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                int runeIndex = request.Read<int>();
                HonorSeasonWinner won = HonorSeasonWinners().FirstOrDefault(w => w.Profile.UserID == info.userId);
                if (won == null)
                    throw new Refusal(ServerFailureType.HonorArenaNotSuperGrandSlammer);
                ItemGenBaseSpec rune = BaseItemSpec(runeIndex);
                if (rune == null || rune.ItemCategory != ItemCategory.Rune)
                    throw new Refusal(ServerFailureType.InvalidItemId);
                info.HonorArenaSuperGrandSlamRuneUniqueIndex = runeIndex;
                info.HonorArenaSuperGrandSlamSeasonIndex = won.Profile.AchievedSeasonIndex;
                info.HonorArenaSuperGrandSlamRunePrefix = info.name;
                info.HonorArenaSuperGrandSlamRuneSaleEndTime = BattleShopNow.AddDays(7);
                info.HasNewHonorArenaSuperGrandSlamRune = true;
                return null;
            };

            handlers["/honorarena/getsupergrandslamrune"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                var rune = new HonorArenaSuperGrandSlamRuneInfo
                {
                    NamePrefix = info.HonorArenaSuperGrandSlamRunePrefix,
                    RuneUniqueIndex = info.HonorArenaSuperGrandSlamRuneUniqueIndex,
                    AchievedSeasonIndex = info.HonorArenaSuperGrandSlamSeasonIndex,
                    SaleEndTime = info.HonorArenaSuperGrandSlamRuneSaleEndTime,
                    HasNewRune = info.HasNewHonorArenaSuperGrandSlamRune,
                };
                info.HasNewHonorArenaSuperGrandSlamRune = false;
                return rune;
            };

            // The last season's winner picks one of its party's heroes as the mascot every player sees.
            handlers["/honorarena/setwinnermascot"] = request =>
            {
                AccountInfo info = request.RequireAccount().Info;
                string name = request.Read<string>();
                HonorSeasonWinner last = HonorSeasonWinners().FirstOrDefault();
                if (last == null || last.Profile.UserID != info.userId)
                    throw new Refusal(ServerFailureType.HonorArenaNotWinner);
                if (!last.Party.Any(h => h.UniqueName == name))
                    throw new Refusal(ServerFailureType.InvalidHero);
                honorArenaWinnerMascot = new HonorArenaWinnerMascotInfo { CharacterUniqueName = name, UserName = info.name, SeasonIndex = last.Profile.AchievedSeasonIndex };
                foreach (ServerAccount a in Accounts.Values)
                {
                    a.Info.HonorArenaWinnerMascotCharacterUniqueName = name;
                    a.Info.HonorArenaWinnerName = info.name;
                    a.Info.HonorArenaSeasonIndoexOfMascotCharacter = honorArenaWinnerMascot.SeasonIndex;
                }
                return null;
            };

            handlers["/honorarena/getwinnermascot"] = request => honorArenaWinnerMascot;
        }

        private void RefillHonorArenaFreeRefreshes(ServerAccount account)
        {
            AccountInfo info = account.Info;
            if (info.HonorArenaNextFreeMatchingListRefreshCountRefillTime > BattleShopNow)
                return;
            UTCDateTime now = BattleShopNow;
            info.HonorArenaFreeMatchingListRefreshCount = SharedConstants.HonorArenaMaxFreeMatchingListRefreshCount;
            info.HonorArenaNextFreeMatchingListRefreshCountRefillTime = new UTCDateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddDays(1);
            account.HonorArenaPaidRefreshes = 0;
        }

        /// <summary>The winners of the seasons that are over, the latest first (each season's taken when first asked after it).</summary>
        private List<HonorSeasonWinner> HonorSeasonWinners()
        {
            string current = ArenaSeason.GetCurrentSeasonID();
            var over = Accounts.Values.Select(a => a.HonorArena.Status.SeasonID)
                .Where(id => id != null && id != current && honorSeasonWinners.All(w => w.SeasonID != id)).Distinct();
            foreach (string seasonID in over.ToList())
            {
                ServerAccount first = ArenaEntrants(seasonID, true).First();
                HeroInfo[] party = first.HonorArena.PartyHeroes ?? new HeroInfo[0];
                honorSeasonWinners.Add(new HonorSeasonWinner
                {
                    SeasonID = seasonID,
                    Profile = RankerProfile(first, true, 0),
                    Party = party,
                    Grade = party.Select(h => HeroSpecNamed(h.UniqueName)).Where(s => s != null).Select(s => s.Grade).DefaultIfEmpty().Max(),
                });
            }
            return honorSeasonWinners.OrderByDescending(w => w.SeasonID).ToList();
        }
    }
}
