/*
 * Drives the whole game client (IsolatedGame) against a ServerStandIn through dungeon flows that
 * begin with an unfinished dungeon record. StartBackInADungeon seeds an account whose party sits
 * in a dungeon and taps the start's offer to return. After that, each test moves through the
 * dungeon by tapping buttons by name and matching on-screen label strings, and checks the
 * ServerAccount state alongside. RebornForGemsThenBackToTheInn is shared by the parameterized
 * defeat cases. The culture test is the exception: it loads the tactics spec directly, with no
 * server or game.
 */
using System.Collections.Generic;
using System.Globalization;
using gartaVel.Engine.Time;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using static Program.Tests.DungeonTest;

namespace Program.Tests
{
    /// <summary>
    /// The weekly (daily) and guerrilla dungeons from the start: the game left with a party in one, the start takes it back
    /// there; its result window leads to the dungeon's stage window, and from there into the dungeon again.
    /// </summary>
    [TestFixture]
    public class BattleDungeonTest
    {
        /// <summary>
        /// For a run on a Wednesday in UTC this is "Weekly_Wednesday". It is computed once when the
        /// class loads.
        /// </summary>
        private static readonly string Today = "Weekly_" + UTCDateTime.Now.DayOfWeek;

        // The start with the account's party left in that dungeon (seed gives the rest), taken back to it.
        private static ServerAccount StartBackInADungeon(ServerStandIn s, IsolatedGame game, StageType type, string stage, System.Action<ServerAccount> seed)
        {
            // Builds the dungeon party inside the StartAsPlayer seed, so the account already looks
            // mid-dungeon when the game starts.
            ServerAccount account = StartAsPlayer(s, game, a =>
            {
                long hero = GiveAParty(s, a);
                // The party id 77 is also written to the hero's OwnerPartyID, so the hero and the
                // dungeon party refer to each other. The formation is the one the account used
                // last.
                a.PartyInDungeon = new DungeonParty { PartyID = 77, Type = type, StageName = stage, HeroIDs = new List<long> { hero }, FormID = a.Info.RecentlyUsedFormationID };
                a.Info.HeroInventory[hero.ToString()].OwnerPartyID = 77;
                a.Info.HasUnfinishedDungeonRecord = true;
                // The test's own seed runs last, so it can add to or override anything set above.
                seed(a);
            });
            Assert.IsTrue(game.Tap("OKButton"), "back to the dungeon");
            return account;
        }

        // The stage won: its rewards taken, the result shown until its buttons answer.
        private static void WinAndTakeTheRewards(IsolatedGame game)
        {
            // Waits for the reward title with a limit of 40, since the battle has to play out
            // before it shows.
            WaitForLabel(game, "Title: GetRewardLabel: Get reward", 40);
            Assert.IsTrue(game.Tap("GetRewardButton"));
            // Gives the result window time to come up before the caller reads its labels or taps
            // its buttons.
            game.Wait(150);
        }

        [Test]
        public void AWeeklyDungeonIsReturnedFromResetAndEnteredAgain()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartBackInADungeon(s, game, StageType.Weekly, Today, a =>
                {
                    // Five clears recorded for today leave 0 of 5 entries. The 500 gems are the
                    // cost of the reset later, which brings cash to 0.
                    a.Info.WeeklyDungeonCleraedCount = 5;
                    a.Info.WeeklyDungeonCleraedTime = UTCDateTime.Now;
                    a.Info.cash = 500;
                });
                long gold = account.Info.gold;
                WinAndTakeTheRewards(game);
                // Clearing the weekly stage pays 200 gold.
                Assert.AreEqual(gold + 200, account.Info.gold);
                Assert.IsNull(account.PartyInDungeon, "the party is back");
                Assert.That(game.Labels(), Has.Member("DailyDungeonClearResult(Clone): TopGroupLabel: Stage cleared"));

                Assert.IsTrue(game.Tap("ReturnButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinDailyDungeon(Clone): TitleLabel: Daily Dungeon",
                    "WinDailyDungeon(Clone): StageNameLabel: " + UTCDateTime.Now.DayOfWeek + " Cellar", "WinDailyDungeon(Clone): CountLabel: Entries left today: 0/5" }));
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: No entries left today. Reset the count to enter again."));
                game.Tap("OKButton");

                Assert.IsTrue(game.Tap("ResetButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Reset today's entries?"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Today's entries are reset."));
                Assert.AreEqual(0, account.Info.cash);
                game.Tap("OKButton");
                Assert.That(game.Labels(), Has.Member("WinDailyDungeon(Clone): CountLabel: Entries left today: 5/5"));

                Assert.IsTrue(game.Tap("EnterButton"));
                // The first EnterButton is the stage window's and the second is the party
                // selection's; only after both is the party placed in the dungeon again.
                Assert.IsTrue(game.Tap("EnterButton"), "the party selection's");
                Assert.AreEqual(Today, account.PartyInDungeon.StageName);
                WaitForLabel(game, "Title: MonsterMaxCountLabel: 1");
                Assert.That(game.Labels(), Has.Member("Title: MonsterMaxCountLabel: 1"), "in the dungeon again");

                // Giving up from the battle clears PartyInDungeon and leads back to the world map.
                Assert.IsTrue(game.Tap("ExitButton"), "the battle's controls: give up");
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsNull(account.PartyInDungeon);
                Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "back on the world map");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void AGuerrillaDungeonClosesWhenClearedAndAnotherOpenOneIsEntered()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartBackInADungeon(s, game, StageType.Guerrilla, "Guerrilla_01", a =>
                {
                    // Both stages opened a minute ago with 60 minutes to run, so both count as
                    // open when the game starts.
                    foreach (string stage in new[] { "Guerrilla_01", "Guerrilla_02" })
                        a.Info.GuerrillaDungeonOpenInfo[stage] = new GuerrillaDungeonOpenInfo { StageSpecName = stage, OpenTime = UTCDateTime.Now.AddMinutes(-1), DurationInMinute = 60 };
                });
                WinAndTakeTheRewards(game);
                Assert.That(game.Labels(), Has.Member("GuerrillaDungeonClearResult(Clone): TopGroupLabel: Stage cleared"));
                // Clearing Guerrilla_01 removes it from the open list, leaving only Guerrilla_02,
                // which the stage window then shows as Goblin Camp.
                CollectionAssert.AreEquivalent(new[] { "Guerrilla_02" }, account.Info.GuerrillaDungeonOpenInfo.Keys);

                Assert.IsTrue(game.Tap("ReturnButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinGuerrillaDungeon(Clone): TitleLabel: Guerrilla Dungeons",
                    "WinGuerrillaDungeon(Clone): StageNameLabel: Goblin Camp" }));
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.IsTrue(game.Tap("EnterButton"), "the party selection's");
                Assert.AreEqual("Guerrilla_02", account.PartyInDungeon.StageName);
                WaitForLabel(game, "Title: MonsterMaxCountLabel: 1");
                Assert.That(game.Labels(), Has.Member("Title: MonsterMaxCountLabel: 1"), "in the dungeon");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // Under a culture that writes decimals with a comma, the battle tactics still reevaluate every 0.1 s.
        [Test]
        public void TheBattleTacticsKeepTheirIntervalUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // de-DE writes decimals with a comma, so a value read with the current culture
                // would not give 0.1 from "0.1".
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.AreEqual(0.1f, TacticsSpecManager.Create().FindByName("Battle").ReevaluationInS, "Battle.txt's >ReevaluationInS 0.1");
            }
            finally
            {
                // Restores the culture in finally so later tests run under the culture they
                // started with, even when the assert fails.
                CultureInfo.CurrentCulture = culture;
            }
        }

        // The last open stage cleared: the window it returns to says none is open, asking the server once.
        [Test]
        public void AGuerrillaWindowWithNoStageLeftSaysSoAndAsksOnlyOnce()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartBackInADungeon(s, game, StageType.Guerrilla, "Guerrilla_01", a =>
                    a.Info.GuerrillaDungeonOpenInfo["Guerrilla_01"] = new GuerrillaDungeonOpenInfo { StageSpecName = "Guerrilla_01", OpenTime = UTCDateTime.Now.AddMinutes(-1), DurationInMinute = 60 });
                WinAndTakeTheRewards(game);
                CollectionAssert.IsEmpty(account.Info.GuerrillaDungeonOpenInfo.Keys, "the cleared stage closes");

                const string empty = "WinGuerrillaDungeon(Clone): StageEmptyLabel: No guerrilla dungeon is open. Explore to find one.";
                // Captures the log only while the return tap and the wait run, so only requests
                // made on the way to the window are counted.
                string log = LobbyTest.LogOf(() =>
                {
                    Assert.IsTrue(game.Tap("ReturnButton"));
                    WaitForLabel(game, empty);
                });
                Assert.That(game.Labels(), Has.Member(empty), "the window says no stage is open");
                // Splitting on the path gives one more part than the number of times it occurs:
                // one request makes two parts, and 2 − 1 = 1.
                Assert.AreEqual(1, log.Split("/guerrilladungeon/retrieve").Length - 1, "the open stages are asked for once");
            }
        }

        // The goblin chief is too strong for the party: it falls, is revived for gems, falls again and gives up.
        [TestCase(StageType.Scenario, "Scenario_1_03")]
        [TestCase(StageType.Guerrilla, "Guerrilla_02")]
        [TestCase(StageType.Weekly, "Weekly_Monday_02")]
        public void APartyAllDeadIsRebornForGemsThenReturnsToTheInn(StageType type, string stage)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Runs the same defeat flow for a scenario, a guerrilla and a weekly stage. The
                // guerrilla open entry is written whatever the type, which keeps the guerrilla
                // case open. The 300 gems match the revive price checked in the shared flow.
                ServerAccount account = StartBackInADungeon(s, game, type, stage, a =>
                {
                    a.Info.GuerrillaDungeonOpenInfo[stage] = new GuerrillaDungeonOpenInfo { StageSpecName = stage, OpenTime = UTCDateTime.Now.AddMinutes(-1), DurationInMinute = 60 };
                    a.Info.cash = 300;
                });
                RebornForGemsThenBackToTheInn(game, account);
            }
        }

        // The party falls, is revived for the 300 gems the player has, falls again and gives up: back on the world map.
        internal static void RebornForGemsThenBackToTheInn(IsolatedGame game, ServerAccount account)
        {
            WaitForLabel(game, "Title: RebirthLabel: Revive", 40);
            Assert.IsTrue(game.Tap("RebirthButton"));
            Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpDungeonRebirth(Clone): MessageLabel: Revive the whole party and fight on?",
                "WinPopUpDungeonRebirth(Clone): AmountLabel: 300" }));
            // Paying takes all 300 gems, and the revive button is gone after that because the
            // party can be revived only once per battle.
            Assert.IsTrue(game.Tap("PayGemButton"));
            Assert.AreEqual(0, account.Info.cash);
            Assert.That(game.Labels(), Has.No.Member("Title: RebirthLabel: Revive"), "once a battle");

            // The revived party falls a second time, and this time the only way on is the return
            // to the inn, which clears PartyInDungeon.
            WaitForLabel(game, "Title: ReturnToInnLabel: Return to the inn", 40);
            Assert.IsTrue(game.Tap("ReturnToInnButton"));
            Assert.IsNull(account.PartyInDungeon, "the party is back");
            Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "on the world map");
            Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
        }
    }
}
