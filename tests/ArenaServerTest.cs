/*
 * Tests the arena, honor arena and honor shop against a ServerStandIn through the client's network
 * calls, one account or two per test. Each test signs in, drives the calls with the ServerCalls
 * helpers, and checks either the returned info or the failure type that ends up in s.LastFailure.
 * The arena tests hand the server a clock lambda over a local variable, so moving that variable
 * moves the server's time. Where a test reaches into s.Server.Accounts, it edits the server's own
 * account state between calls to set up a case the client calls alone cannot reach.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using static Program.Tests.ServerCalls;

namespace Program.Tests
{
    /// <summary>
    /// Each test builds its own ServerStandIn in a using block, so no server or account state is
    /// shared between tests.
    /// </summary>
    [TestFixture]
    public class ArenaServerTest
    {
        // A Wednesday noon: the arena is open (it closes Sunday 5 to 6 o'clock).
        private static readonly UTCDateTime Wednesday = new UTCDateTime(2024, 1, 3, 12, 0, 0);

        /// <summary>
        /// Builds the one-hero party sent with a begin-battle request: the hero id is stored under
        /// key 0, and 1 is passed as the first constructor argument.
        /// </summary>
        private static PartyInfo Party(long hero)
        {
            return new PartyInfo(1, new Dictionary<int, long> { { 0, hero } });
        }

        [Test]
        public void ArenaSeasonBattleAgainstAGeneratedOpponentScoresAndIsRewardedWhenOver()
        {
            using (var s = new ServerStandIn())
            {
                var now = Wednesday;
                // The lambda captures the local now rather than its value, so the later now =
                // now.AddDays(7) moves the server's clock without setting the delegate again.
                s.Server.BattleAndShopClock = () => now;
                AccountInfo info = SignIn(s, "Gladiator");
                long hero = AddHero(info);
                Assert.IsTrue(Do(s, done => s.Network.Arena.Enter(done)));

                // With only this account in the arena, the opponent is a generated one (IsDummy)
                // whose first hero is a Knight.
                ArenaPlayerInfo enemy = Ask<ArenaPlayerInfo>(s, done => s.Network.Arena.BeginBattle(new ArenaBeginRequestInfo { PartyInfo = Party(hero) }, done));
                Assert.IsTrue(enemy.IsDummy);
                Assert.AreEqual("Knight", enemy.Party[0].UniqueName);
                Assert.IsTrue(Do(s, done => s.Network.Arena.EndBattle(true, done)));
                ArenaStatusInfo status = Ask<ArenaStatusInfo>(s, done => s.Network.Arena.Status(done));
                // One won battle raises the score from its starting value to 20, and the ticket
                // count reads 4 after it.
                Assert.AreEqual(20, status.Score);
                Assert.AreEqual(0, status.Rank, "the first (ranks count from 0)");
                Assert.AreEqual(4, status.Ticket);

                // The balance is read before the calls because the server changes the same
                // AccountInfo object, so info.cash afterwards shows the reward directly.
                long cash = info.cash;
                // Calculating in the same week as the battle is refused with NotYet; seven days
                // later it pays 50 gems, and a third call is refused because the season was
                // already calculated.
                Ask<ArenaSeasonRewardInfo>(s, done => s.Network.Arena.Calculate(done));
                Assert.AreEqual(ServerFailureType.NotYet, s.LastFailure);
                now = now.AddDays(7);
                Assert.AreEqual(50, Ask<ArenaSeasonRewardInfo>(s, done => s.Network.Arena.Calculate(done)).GemReward);
                Assert.AreEqual(cash + 50, info.cash);
                Ask<ArenaSeasonRewardInfo>(s, done => s.Network.Arena.Calculate(done));
                Assert.AreEqual(ServerFailureType.AlreadyCalculated, s.LastFailure);
            }
        }

        [Test]
        public void ArenaBattleNeedsTheSeasonJoinedATicketAndOpenHours()
        {
            using (var s = new ServerStandIn())
            {
                var now = Wednesday;
                s.Server.BattleAndShopClock = () => now;
                AccountInfo info = SignIn(s, "Gladiator");
                var begin = new ArenaBeginRequestInfo { PartyInfo = Party(AddHero(info)) };
                // Passed to BeginBattle so a refusal is recorded in s.LastFailure and no failover
                // action is taken; the test then reads the failure type from there.
                FailoverDelegate failover = f => { s.LastFailure = f; return FailoverActions.NONE; };
                // The first attempt comes before Enter, so the account has no arena entry and the
                // server answers ArenaIDInvalid.
                Ask<ArenaPlayerInfo>(s, done => s.Network.Arena.BeginBattle(begin, done, failover));
                Assert.AreEqual(ServerFailureType.ArenaIDInvalid, s.LastFailure);

                Do(s, done => s.Network.Arena.Enter(done));
                Refused(s, ServerFailureType.ArenaAlreadyJoined, done => s.Network.Arena.Enter(done));
                // Empties the tickets of every account on the server and puts the next free ticket
                // 30 minutes ahead, so none is supplied at the current clock time.
                foreach (var account in s.Server.Accounts.Values)
                {
                    account.Arena.Status.Ticket = 0;
                    account.Arena.Status.NextTicketSupplyTime = now.AddMinutes(30);
                }
                Ask<ArenaPlayerInfo>(s, done => s.Network.Arena.BeginBattle(begin, done, failover));
                Assert.AreEqual(ServerFailureType.SFT_NOT_ENOUGH_TICKET, s.LastFailure);
                // The refill takes all 500 gems set here and returns 5 tickets.
                info.cash = 500;
                Assert.AreEqual(5, Ask<ArenaStatusInfo>(s, done => s.Network.Arena.RefillArenaTicket(done)).Ticket);
                Assert.AreEqual(0, info.cash);

                // 5:30 on Sunday falls inside the weekly closed hour, so a begin is refused with
                // ArenaNotYetStarted even though the account now has tickets.
                now = new UTCDateTime(2024, 1, 7, 5, 30, 0);   // Sunday, between seasons
                Ask<ArenaPlayerInfo>(s, done => s.Network.Arena.BeginBattle(begin, done, failover));
                Assert.AreEqual(ServerFailureType.ArenaNotYetStarted, s.LastFailure);
            }
        }

        [Test]
        public void HonorArenaMatchesOtherEntrantsAndRefreshesForGemsAfterTheFreeOnes()
        {
            using (var s = new ServerStandIn())
            {
                s.Server.BattleAndShopClock = () => Wednesday;
                AccountInfo rival = SignIn(s, "Rival");
                long rivalHero = AddHero(rival);
                Do(s, done => s.Network.HonorArena.Enter(done));
                Ask<HonorArenaMatchingCandidatesInfo>(s, done => s.Network.HonorArena.GetMatching(done));
                // A target with UserID 0 matches no entrant, so the server refuses with
                // HonorArenaNoSuchTargetEnemyInfo.
                Ask<ArenaPlayerInfo>(s, done => s.Network.HonorArena.BeginBattle(new HonorArenaBeginRequestInfo { PartyInfo = Party(rivalHero), MatchingTargetUser = new ArenaPlayerInfo { UserID = 0 } }, done));
                Assert.AreEqual(ServerFailureType.HonorArenaNoSuchTargetEnemyInfo, s.LastFailure);

                // A second account joins, so the rival becomes a real candidate for it rather than
                // an unknown target.
                AccountInfo info = SignIn(s, "Challenger");
                Do(s, done => s.Network.HonorArena.Enter(done));
                rival.HonorArenaFreeMatchingListRefreshCount = 0;
                var accounts = new List<GameServer.ServerAccount>(s.Server.Accounts.Values);
                // Gives the rival's server-side honor arena entry a party made from its own hero,
                // so the rival can be matched and fought.
                accounts.Find(a => a.Info == rival).HonorArena.PartyHeroes = new[] { rival.HeroInventory[rivalHero.ToString()] };
                var candidates = Ask<HonorArenaMatchingCandidatesInfo>(s, done => s.Network.HonorArena.GetMatching(done)).Candidates;
                Assert.AreEqual("Rival", candidates[0].UserName);
                ArenaPlayerInfo enemy = Ask<ArenaPlayerInfo>(s, done => s.Network.HonorArena.BeginBattle(
                    new HonorArenaBeginRequestInfo { PartyInfo = Party(AddHero(info)), MatchingTargetUser = candidates[0] }, done));
                Assert.AreEqual(rival.userId, enemy.UserID);
                // lost at 100 points against the rival's 10: the 19 points the opponents' list shows as the loss (CommonCalculator)
                accounts.Find(a => a.Info == info).HonorArena.Status.Score = 100;
                Assert.IsTrue(Do(s, done => s.Network.HonorArena.EndBattle(false, done)));
                Assert.AreEqual(81, Ask<ArenaStatusInfo>(s, done => s.Network.HonorArena.Status(done)).Score);

                // The first five refreshes are not checked for any cost; only their results are
                // required to be non-null.
                for (int i = 0; i < 5; ++i)
                    Assert.IsNotNull(Ask<HonorArenaRefreshMatchingResultInfo>(s, done => s.Network.HonorArena.RefreshMatching(done)));
                // The sixth refresh draws on the 150 gems set here and reports 50 in ResultGem,
                // and the seventh is refused with GemNotEnough.
                info.cash = 150;
                Assert.AreEqual(50, Ask<HonorArenaRefreshMatchingResultInfo>(s, done => s.Network.HonorArena.RefreshMatching(done)).ResultGem);
                Ask<HonorArenaRefreshMatchingResultInfo>(s, done => s.Network.HonorArena.RefreshMatching(done));
                Assert.AreEqual(ServerFailureType.GemNotEnough, s.LastFailure);
            }
        }

        [Test]
        public void HonorShopSellsItsListForHonorPointsAndRefreshesForGemsBeforeItsTime()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = SignIn(s, "Buyer");
                // No clock is set in this test, so it relies only on the default clock's shop
                // state.
                var prices = Ask<HonorShopPriceInfo>(s, done => s.Network.HonorShop.RefreshPrice(done));
                Assert.AreEqual(100, prices.HeroPrices[HeroGrade.Grade1]);

                // This refresh succeeds on the account's starting gems; after cash is set to 0,
                // the same call is refused with NotEnoughGem.
                HonorShopInfo shop = Ask<HonorShopInfo>(s, done => s.Network.HonorShop.RefreshHonorShopList(done));
                CollectionAssert.AreEqual(new[] { "Knight" }, shop.CurrentHonorHeroes);
                CollectionAssert.AreEqual(new[] { 4001 }, shop.CurrentHonorRunes);
                info.cash = 0;
                Ask<HonorShopInfo>(s, done => s.Network.HonorShop.RefreshHonorShopList(done));
                Assert.AreEqual(ServerFailureType.NotEnoughGem, s.LastFailure);

                Ask<HonorShopResponseInfo>(s, done => s.Network.HonorShop.PurchaseHonorHero("Knight", done));
                Assert.AreEqual(ServerFailureType.NotEnoughMileage, s.LastFailure);
                // 150 mileage covers the Knight and rune 4001 together and leaves 0.
                info.mileage = 150;
                Assert.AreEqual("Knight", Ask<HonorShopResponseInfo>(s, done => s.Network.HonorShop.PurchaseHonorHero("Knight", done)).PurchasedHero.UniqueName);
                Assert.AreEqual(4001, Ask<HonorShopResponseInfo>(s, done => s.Network.HonorShop.PurchaseHonorRune(4001, done)).PurchasedRune.BaseItemIndex);
                Assert.AreEqual(0, info.mileage);
                // The Knight was already bought from the current list, so a second purchase is
                // refused with InvalidHonorHeroPurchaseRequest.
                Ask<HonorShopResponseInfo>(s, done => s.Network.HonorShop.PurchaseHonorHero("Knight", done));
                Assert.AreEqual(ServerFailureType.InvalidHonorHeroPurchaseRequest, s.LastFailure);
            }
        }
    }
}
