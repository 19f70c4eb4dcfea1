using System.Linq;
using gartaVel.Engine.Time;
using GameServer;
using NUnit.Framework;
using Server.Logic.Arena;

namespace Program.Tests
{
    /// <summary>
    /// The arena and the honor arena from the start (the world map's PvP menu, a swipe from the inn), the honor shop
    /// (the shop menu's honor shop item).
    /// </summary>
    [TestFixture]
    public class ArenaTest
    {
        /// <summary>
        /// Swipes from the inn to the world map, then opens the PvP menu and the chosen item.
        /// </summary>
        private static void OpenTheArena(IsolatedGame game, string menuItem = "ArenaMenuItem")
        {
            Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
            Assert.IsTrue(game.Tap("PvPMenuCategory"));
            Assert.IsTrue(game.Tap(menuItem));
        }

        // Runs frames until the arena battle's clock runs (the parties in place), at most about ten seconds of game time.
        private static void WaitForTheBattle(IsolatedGame game)
        {
            for (int i = 0; i < 30 && !game.Labels().Any(l => l.StartsWith("Title: TimerLabel: 29")); ++i)
                game.Wait(10);
        }

        // The archer shoots the made-up opponent's knight down.
        [Test]
        public void AnArenaBattleFromTheWorldMapIsWonAndRanksThePlayer()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => DungeonTest.GiveAParty(s, a));
                OpenTheArena(game);
                // A fresh season: the ranking is empty and all 5 tickets are there.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinArena(Clone): MyInfoLabel: Not ranked this season yet",
                    "WinArena(Clone): ArenaKeyCountLabel: 5/5", "WinArena(Clone): EmptyLabel: No one has fought this season yet." }));
                // The first tap opens the party choice, and the second begins the battle.
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpArenaPartySelection(Clone): PartyNameLabel: Party 1"));
                Assert.IsTrue(game.Tap("EnterButton"));
                // The made-up opponent is named Challenger; the player shows as Raider on the
                // leaderboard.
                Assert.AreEqual("Challenger", account.Arena.Status.CurrentInBattlePlayer.UserName, "the season entered, the battle begun");
                // Beginning the battle spends a ticket: 5 - 1.
                Assert.AreEqual(4, account.Arena.Status.Ticket);
                DungeonTest.WaitForLabel(game, "Title: EnemyUserName: Challenger");
                Assert.That(game.Labels(), Has.Member("Title: EnemyUserName: Challenger"));
                Assert.That(game.Labels(), Has.None.StartsWith("WinArena(Clone)").And.None.StartsWith("WinPopUpArenaPartySelection(Clone)"),
                    "no arena window over the battle");

                // The battle itself can take up to 60 to end.
                DungeonTest.WaitForLabel(game, "Title: GetRewardLabel: OK", 60);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopupArenaResult(Clone): WinStreakLabel: 1 wins in a row",
                    "WinPopupArenaResult(Clone): ScoreDeltaLabel: Points 20", "WinPopupArenaResult(Clone): RankValueLabel: Rank 1" }));
                Assert.IsNull(account.Arena.Status.CurrentInBattlePlayer, "the battle ended");
                Assert.AreEqual(20, account.Arena.Status.Score);

                Assert.IsTrue(game.Tap("GoToArenaButton"));
                // The only entrant: rank 1 of 1 in the window, where the server counts the same
                // place as rank 0.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinArena(Clone): MyInfoLabel: Rank 1 of 1 (top 100.0%), 20 points, 1 wins in a row",
                    "WinArena(Clone): NameLabel: Raider", "WinArena(Clone): ScoreLabel: 20 points" }), "the leaderboard");
                Assert.IsTrue(game.Tap("MascotButton"), "a ranker's party");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpArenaUserInfo(Clone): PlayerNameLabel: Raider",
                    "WinPopUpArenaUserInfo(Clone): ScoreLabel: 20 points", "WinPopUpArenaUserInfo(Clone): LevelLabel: Lv1" }));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The arena's reward list: the ranking rewards of the spec, each row with its gems (ArenaReward).
        [Test]
        public void TheArenasRewardListShowsTheRankingRewards()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                DungeonTest.StartAsPlayer(s, game, a => { });
                OpenTheArena(game);
                Assert.IsTrue(game.Tap("RewardListButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpArenaRewardInfo(Clone): MainTitleLabel: Rewards",
                    "WinPopUpArenaRewardInfo(Clone): RankRewardLabel: Rank rewards", "WinPopUpArenaRewardInfo(Clone): RankText: Rank 10000" }));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The honor arena's reward list, from a new player's start: the ranking's grades, each with its honor points.
        [Test]
        public void TheHonorArenasRewardListShowsTheGradesHonorPoints()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser.Start(game, s);
                OpenTheArena(game, "HonorArenaMenuItem");
                Assert.IsTrue(game.Tap("RewardListButton"));
                // 30 honor points for the top 100%, the same reward an honor arena season pays its
                // only entrant.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MainTitleLabel: Rewards", "RankRewardLabel: Rank rewards", "RankText: Top 100%",
                    "CountLabelBottom: 30" }.Select(l => "WinPopUpHonorArenaRewardInfo(Clone): " + l)));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void ArenaTicketsAreRefilledForGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a =>
                {
                    // Two tickets, with the next supply half an hour off so none arrives while the
                    // window is open.
                    a.Arena.Status.Ticket = 2;
                    a.Arena.Status.NextTicketSupplyTime = UTCDateTime.Now.AddMinutes(30);
                    a.Info.cash = 600;
                });
                OpenTheArena(game);
                Assert.That(game.Labels(), Has.Member("WinArena(Clone): ArenaKeyCountLabel: 2/5"));
                Assert.IsTrue(game.Tap("TicketRefillButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): AmountLabel: 500"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The arena tickets are refilled."));
                Assert.AreEqual(5, account.Arena.Status.Ticket);
                // The refill costs 500: 600 - 500.
                Assert.AreEqual(100, account.Info.cash);
            }
        }

        // The season the account fought in is over: opening the arena has its standing rewarded first (the arena's in gems,
        // the honor arena's in honor points).
        [TestCase(false)]
        [TestCase(true)]
        public void ALastSeasonsStandingIsRewardedWhenTheArenaOpens(bool honor)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The season ID as it was a week ago, so the account's recorded season is already
                // over when the arena opens.
                string lastSeason = new ArenaSeasonTime(() => UTCDateTime.Now.AddDays(-7)).GetCurrentSeasonID();
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a =>
                {
                    (honor ? a.HonorArena : a.Arena).Status.SeasonID = lastSeason;
                    a.Info.cash = 0;
                    a.Info.mileage = 0;
                });
                OpenTheArena(game, honor ? "HonorArenaMenuItem" : "ArenaMenuItem");
                Assert.IsTrue((honor ? account.HonorArena : account.Arena).Status.IsCalculated);
                // The arena pays 50 gems and the honor arena 30 honor points.
                Assert.AreEqual(honor ? 30 : 50, honor ? account.Info.mileage : account.Info.cash, "the only entrant's reward");
                Assert.That(game.Labels(), Has.Member(honor ? "WinHonorArena(Clone): MyInfoLabel: Not ranked in the honor arena this season yet"
                    : "WinArena(Clone): MyInfoLabel: Not ranked this season yet"));
            }
        }

        /// <summary>
        /// Without a party, the party notice comes first. With a party and no ticket, the arena
        /// offers a refill instead of refusing. With full tickets, a refill is refused.
        /// </summary>
        [TestCase(false, 5, "WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first.")]
        [TestCase(true, 0, "WinSimpleConfirmUseGem(Clone): MessageLabel: Refill the arena tickets?")]
        [TestCase(true, 5, "WinSimpleNotification(Clone): MessageLabel: Your arena tickets are full.")]
        public void TheArenaRefusesABattleWithoutAPartyOrATicketAndARefillOfFullTickets(bool withParty, int tickets, string message)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a =>
                {
                    if (withParty)
                        DungeonTest.GiveAParty(s, a);
                    a.Arena.Status.Ticket = tickets;
                    a.Arena.Status.NextTicketSupplyTime = UTCDateTime.Now.AddMinutes(30);
                });
                OpenTheArena(game);
                // Only the full-ticket case asks for a refill; the others try a battle through
                // both Enter taps.
                if (withParty && tickets == 5)
                    Assert.IsTrue(game.Tap("TicketRefillButton"));
                else
                {
                    Assert.IsTrue(game.Tap("EnterButton"));
                    Assert.IsTrue(game.Tap("EnterButton"));
                }
                Assert.That(game.Labels(), Has.Member(message));
                Assert.IsNull(account.Arena.Status.CurrentInBattlePlayer);
                // No case spends a ticket.
                Assert.AreEqual(tickets, account.Arena.Status.Ticket);
            }
        }

        // Entering the honor arena joins its season and draws the opponents to choose from; a free refresh draws them anew.
        [Test]
        public void AnHonorArenaOpponentIsDrawnAgainChosenAndBeaten()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => DungeonTest.GiveAParty(s, a));
                OpenTheArena(game, "HonorArenaMenuItem");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinHonorArena(Clone): MyInfoLabel: Not ranked in the honor arena this season yet",
                    "WinHonorArena(Clone): EmptyLabel: No one has fought in the honor arena this season yet.", "WinHonorArena(Clone): LevelLabel: Lv1" }));
                Assert.IsTrue(game.Tap("EnterButton"));
                // The list promises 15 points for a win against the drawn opponent, on top of the
                // starting 10.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpHonorArenaMatchingList(Clone): NameLabel: Challenger",
                    "WinPopUpHonorArenaMatchingList(Clone): MyInfoLabel: Rank 1 of 1 (top 100.0%), 10 points, 0 wins in a row",
                    "WinPopUpHonorArenaMatchingList(Clone): WinScorePointLabel: [5ee35e]+15[-]" }));
                // Kept so the free refresh can be shown to draw the list anew.
                long firstDrawn = account.HonorArena.Candidates[0].UserID;

                Assert.IsTrue(game.Tap("FreeRefreshButton"));
                // A free refresh counts the 5 free ones down to 4.
                Assert.That(game.Labels(), Has.Member("WinPopUpHonorArenaMatchingList(Clone): FreeRefreshCountLabel: 4/5"));
                Assert.AreNotEqual(firstDrawn, account.HonorArena.Candidates[0].UserID, "drawn anew");
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.AreEqual(account.HonorArena.Candidates[0].UserID, account.HonorArena.Status.CurrentInBattlePlayer.UserID);

                DungeonTest.WaitForLabel(game, "Title: GetRewardLabel: OK", 60);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinStreakLabel: 1 wins in a row", "ScoreDeltaLabel: Points +15",
                    "CharacterName: Archer" }.Select(l => "WinPopupHonorArenaResult(Clone): " + l)));
                // 10 + 15 = 25.
                Assert.AreEqual(25, account.HonorArena.Status.Score, "the points the list promised");
                Assert.IsTrue(game.Tap("GoToArenaButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinHonorArena(Clone): NameLabel: Raider", "WinHonorArena(Clone): ScoreLabel: 25 points" }),
                    "the honor arena's leaderboard");
                // The server's error log stays empty through the battle.
                Assert.IsEmpty(s.Server.ErrorLog, "no error posted: the battle's level has its base");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>
        /// Unlike the arena, the honor arena refuses outright for lack of tickets and offers no
        /// refill.
        /// </summary>
        [TestCase(false, 5, "WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first.")]
        [TestCase(true, 0, "WinSimpleNotification(Clone): MessageLabel: Not enough arena tickets.")]
        public void TheHonorArenaRefusesABattleWithoutAPartyOrATicket(bool withParty, int tickets, string message)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a =>
                {
                    if (withParty)
                        DungeonTest.GiveAParty(s, a);
                    a.HonorArena.Status.Ticket = tickets;
                    a.HonorArena.Status.NextTicketSupplyTime = UTCDateTime.Now.AddMinutes(30);
                });
                OpenTheArena(game, "HonorArenaMenuItem");
                Assert.IsTrue(game.Tap("EnterButton"));
                // With a party, the first Enter opens the opponents' list and this one tries to
                // begin the battle.
                if (withParty)
                    Assert.IsTrue(game.Tap("EnterButton"), "the opponents' list");
                Assert.That(game.Labels(), Has.Member(message));
                Assert.IsNull(account.HonorArena.Status.CurrentInBattlePlayer);
            }
        }

        [Test]
        public void TheHonorShopSellsAHeroForHonorPointsAndRefusesWhatCostsMoreThanTheRest()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // 120 honor points: enough for the 100-point Knight, then 20 short of the 50-point
                // rune.
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => a.Info.mileage = 120);
                game.Tap("MenuCategory_CashShop");
                Assert.IsTrue(game.Tap("MenuItem_HonorShop"));
                // a new account's list is drawn when the shop first opens: the collectable hero and the rune
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinHonorShop(Clone): Title: Honor Shop", "WinHonorShop(Clone): NameLabel: Knight",
                    "WinHonorShop(Clone): CostLabel: 100", "WinHonorShop(Clone): NameLabel: Rune of Might", "WinHonorShop(Clone): CostLabel: 50" }));

                Assert.IsTrue(game.Tap("PurchaseButton#1"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseMileage(Clone): MessageLabel: Hire Knight?"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpHonorShopResult(Clone): DecoLabel: A new hero has come!"));
                // 120 - 100.
                Assert.AreEqual(20, account.Info.mileage);
                Assert.AreEqual(1, account.Info.HeroInventory.Values.Count(h => h.UniqueName == "Knight"));
                Assert.IsTrue(account.Info.HonorShopInfo.IsHeroPurchased["Knight"]);
                game.Tap("ConfirmButton");

                // 50 honor points for the rune, 20 left: the cost check stops it before any request
                Assert.IsTrue(game.Tap("PurchaseButton"), "the rune's (the hero bought, its button is gone)");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseMileage(Clone): MessageLabel: Buy Rune of Might?"), "still asking");
                Assert.AreEqual(20, account.Info.mileage);
                Assert.IsFalse(account.Info.HonorShopInfo.IsRunePurchased[4001]);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheHonorShopsListIsDrawnAgainSoonerForGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a => a.Info.cash = 100);
                game.Tap("MenuCategory_CashShop");
                game.Tap("MenuItem_HonorShop");
                var nextRefresh = account.Info.HonorShopInfo.NextRefreshTime;
                // The shop drew its first list on opening, without taking gems.
                Assert.AreEqual(100, account.Info.cash, "the first list is free");

                Assert.IsTrue(game.Tap("RefreshButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): AmountLabel: 60"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // Drawing the list before its time costs 60 gems: 100 - 60.
                Assert.AreEqual(40, account.Info.cash);
                Assert.IsTrue(account.Info.HonorShopInfo.NextRefreshTime > nextRefresh, "the next free list a day from now");
                Assert.That(game.Labels(), Has.Member("WinHonorShop(Clone): NameLabel: Knight"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}
