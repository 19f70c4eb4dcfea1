using System.Collections.Generic;
using System.Linq;
using GameServer;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using NUnit.Framework;
using UnityEngine;
using static Program.Tests.DungeonTest;

namespace Program.Tests
{
    /// <summary>
    /// The advent dungeon from the start: its time come (the test moves the advent's schedule), the inn menu's advent
    /// button, the advent's map, a dungeon's stage, the party, the battle. The advent's first stage is open to a new player
    /// (the stage after the last cleared, AdventStageDataManager); a later one opens when the one before it is cleared.
    /// </summary>
    [TestFixture]
    public class AdventDungeonTest
    {
        /// <summary>The advent's dungeon time has come an hour ago; the inn menu shown as it is when the game has loaded.</summary>
        public class AdventDungeonOpens : MonoBehaviour
        {
            private void Start()
            {
                GameInstance.Instance.AdventSpecManager.FindTimeByIndex(1).AdventDungeonOpenTime = UTCDateTime.Now.AddHours(-1);
                // Run again so the inn menu is built with the advent now open, as it would be at
                // load.
                FindObjectOfType<InnMenu>().OnLoadComplete();
            }
        }

        /// <summary>
        /// The advent's dungeon time ends in a second (its 24 hours began that much less than a day ago); in the same frame
        /// the map's second flag tapped, as its button does (the stage window must open before the end).
        /// </summary>
        public class AdventDungeonEndsSoon : MonoBehaviour
        {
            private void Start()
            {
                GameInstance.Instance.AdventSpecManager.FindTimeByIndex(1).AdventDungeonOpenTime = UTCDateTime.Now.AddHours(-24).AddSeconds(1);
                System.Array.Find(FindObjectsOfType<UiAdventDungeonFlag>(), f => f.StageIndex == 1).OnAdventWorldFlagClicked();
            }
        }

        // A new player's hero from the shop's free summon, in a party made at the first stage's party selection: the first
        // flag's stage, whose rewards window opens and closes, is cleared, and the second dungeon's stage opens.
        [Test]
        public void ANewPlayerClearsTheFirstAdventStageAndTheNextOneOpens()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                Assert.IsTrue(game.Tap("ConfirmButton"), "the summon's result");
                Assert.IsTrue(game.Tap("CloseButton"), "the shop");
                // From here the advent's time has come. The summon's result and the shop are
                // closed first, so the next tap reaches the inn menu's advent button.
                game.AddComponent(typeof(AdventDungeonOpens).FullName);
                Assert.IsTrue(game.Tap("AdventDungeon"));
                Assert.IsTrue(game.Tap("DungeonFlags/0"));
                // Each label reads as its window's name, the label's name and its text.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "DungeonTitleLabel: Goblin Road", "EpisodeLabel: Stage 1" }
                    .Select(l => "WinAdventDungeonStageSelection(Clone): " + l)));

                Assert.IsTrue(game.Tap("RewardListButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "StageLabel: Reward 1", "AchievePointLabel: 100", "CountLabelBottom: 1,000" }
                    .Select(l => "WinPopUpAdventDungeonRewards(Clone): " + l)));
                Assert.IsTrue(game.Tap("WinPopUpAdventDungeonRewards(Clone)/CloseButton"));
                // The rewards window is gone, so the next taps reach the stage window behind it.
                Assert.That(game.Labels(), Has.No.Member("WinPopUpAdventDungeonRewards(Clone): StageLabel: Reward 1"));

                Assert.IsTrue(game.Tap("BattleButton"));
                Assert.IsTrue(game.Tap("PartySettingButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("StaminaEnterButton"));
                // The server holds the party in the stage from the moment it is entered until the
                // return.
                Assert.AreEqual("Advent_1_01", account.PartyInDungeon.StageName);
                // Waits (up to 40) for the battle to end; its result shows this title.
                WaitForLabel(game, "Title: GetRewardLabel: Get reward", 40);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                // Gives the return time to reach the server before the account's cleared stages
                // are read.
                game.Wait(150);
                CollectionAssert.Contains(account.Info.ClearedAdventDungeonStageNames, "Advent_1_01");

                Assert.IsTrue(game.Tap("ReturnButton"));
                Assert.IsTrue(game.Tap("WinAdventDungeonStageSelection(Clone)/CloseButton"));
                // The second flag opens only because the first stage is now cleared.
                Assert.IsTrue(game.Tap("DungeonFlags/1"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "DungeonTitleLabel: Goblin War Camp", "EpisodeNameLabel: Camp Gate" }
                    .Select(l => "WinAdventDungeonStageSelection(Clone): " + l)));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player clears the first stage ten times, 10 advent points each (the stamina refilled once with the new
        // player's gems), over the only reward's 100: the stage window still opens, with no next reward to show.
        [Test]
        public void TheStageWindowOpensOnceEveryAdventRewardIsReached()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                Assert.IsTrue(game.Tap("ConfirmButton"), "the summon's result");
                Assert.IsTrue(game.Tap("CloseButton"), "the shop");
                game.AddComponent(typeof(AdventDungeonOpens).FullName);
                Assert.IsTrue(game.Tap("AdventDungeon"));
                Assert.IsTrue(game.Tap("DungeonFlags/0"));
                Assert.IsTrue(game.Tap("BattleButton"));
                Assert.IsTrue(game.Tap("PartySettingButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                for (int clear = 1; clear <= 10; ++clear)
                {
                    // From the second clear on, Retry is tapped until the first stage's party
                    // window shows again, since its StaminaEnterButton is tapped next.
                    if (clear > 1)
                        TapUntilTheLabelShows(game, "RetryButton", "WinPopUpAdventDungeonPartySelection(Clone): StageNameLabel: Goblin Road");
                    Assert.IsTrue(game.Tap("StaminaEnterButton"));
                    // The test expects the stamina to run out at the seventh entry. The refill
                    // question, the gem payment and the full-stamina notice each take an OK before
                    // entering again.
                    if (clear == 7)
                    {
                        Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Not enough stamina. Refill it?"));
                        Assert.IsTrue(game.Tap("OKButton"));
                        Assert.IsTrue(game.Tap("OKButton"), "with gems");
                        Assert.IsTrue(game.Tap("OKButton"), "the stamina full again");
                        Assert.IsTrue(game.Tap("StaminaEnterButton"));
                    }
                    WaitForLabel(game, "Title: GetRewardLabel: Get reward", 40);
                    Assert.IsTrue(game.Tap("GetRewardButton"));
                    // Waits up to 40 x 10 for the server to count this clear's 10 points, so each
                    // round starts from the last one's total: after the third clear, 30.
                    for (int i = 0; i < 40 && account.Info.adventpoint < 10 * clear; ++i)
                        game.Wait(10);
                }
                // 10 clears at 10 points each is 100, the only reward's threshold.
                Assert.AreEqual(100, account.Info.adventpoint);

                // Every reward is reached, yet the stage window must still open; Return is tapped
                // until it shows the 100 points.
                TapUntilTheLabelShows(game, "ReturnButton", "WinAdventDungeonStageSelection(Clone): AdventPointValueLabel: 100");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A returning player with a party who has cleared those stages, the advent's dungeon open; the advent's map
        // from the inn menu's button, then the second dungeon's flag.
        private static ServerAccount StartAtTheAdventStages(ServerStandIn s, IsolatedGame game, System.Action<ServerAccount> seed, params string[] cleared)
        {
            // seed runs after the party and the cleared stages are given, so what it sets is not
            // overwritten there.
            ServerAccount account = StartAsPlayer(s, game, a =>
            {
                GiveAParty(s, a);
                a.Info.ClearedAdventDungeonStageNames.AddRange(cleared);
                seed(a);
            });
            game.AddComponent(typeof(AdventDungeonOpens).FullName);
            // The advent's button shows only once AdventDungeonOpens has moved the time and
            // reloaded the menu.
            Assert.That(game.Labels(), Has.Member("Title: AdventDungeonLabel: Advent dungeon"));
            Assert.IsTrue(game.Tap("AdventDungeon"));
            Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpAdventDungeonMap(Clone): AdventWorldNameLabel: The Goblin Advent",
                "WinPopUpAdventDungeonMap(Clone): LocationName: Goblin War Camp" }));
            // The second flag, whose stage window each caller starts from.
            Assert.IsTrue(game.Tap("DungeonFlags/1"));
            return account;
        }

        [Test]
        public void AnAdventStageIsFoughtToItsResultAndTheNextOneOpens()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Only the first stage is cleared, so the second is the newest open one and the
                // third stays hidden.
                ServerAccount account = StartAtTheAdventStages(s, game, a => { }, "Advent_1_01");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "DungeonTitleLabel: Goblin War Camp", "EpisodeLabel: Stage 2", "EpisodeNameLabel: Camp Gate" }
                    .Select(l => "WinAdventDungeonStageSelection(Clone): " + l)));
                Assert.That(game.Labels(), Has.No.Member("WinAdventDungeonStageSelection(Clone): EpisodeNameLabel: Chieftain's Tent"), "not open yet");
                Assert.IsTrue(game.Tap("BattleButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpAdventDungeonPartySelection(Clone): StageNameLabel: Camp Gate",
                    "WinPopUpAdventDungeonPartySelection(Clone): AcquireStaminaValueLabel: 5" }));

                Assert.IsTrue(game.Tap("StaminaEnterButton"));
                Assert.AreEqual("Advent_1_02", account.PartyInDungeon.StageName);
                // The stage's 5 stamina (the label above) is taken on entering.
                Assert.AreEqual(25, account.Info.stamina);
                WaitForLabel(game, "Title: GetRewardLabel: Get reward", 40);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                game.Wait(150);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "AdventDungeonClearResult(Clone): TopGroupLabel: Stage cleared",
                    "AdventDungeonClearResult(Clone): TargetLabel: +10" }), "the advent points");
                // The return has reached the server, which no longer holds the party.
                Assert.IsNull(account.PartyInDungeon, "the party is back");
                Assert.AreEqual(10, account.Info.adventpoint);

                Assert.IsTrue(game.Tap("ReturnButton"));
                // Clearing the second stage opens the third, Chieftain's Tent.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "AdventPointValueLabel: 10", "EpisodeNameLabel: Camp Gate", "EpisodeNameLabel: Chieftain's Tent" }
                    .Select(l => "WinAdventDungeonStageSelection(Clone): " + l)));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The goblin chief is too strong for the party: it falls, is revived for gems, falls again and gives up.
        [Test]
        public void AnAdventPartyAllDeadIsRebornForGemsThenReturnsToTheInn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // 300 gems pay for the revive that RebornForGemsThenBackToTheInn buys.
                ServerAccount account = StartAtTheAdventStages(s, game, a => a.Info.cash = 300, "Advent_1_01", "Advent_1_02");
                // The third stage's battle button.
                Assert.IsTrue(game.Tap("BattleButton#2"), "Chieftain's Tent");
                Assert.IsTrue(game.Tap("StaminaEnterButton"));
                Assert.AreEqual("Advent_1_03", account.PartyInDungeon.StageName);

                BattleDungeonTest.RebornForGemsThenBackToTheInn(game, account);
                Assert.AreEqual(0, account.Info.adventpoint, "with nothing");
            }
        }

        // The party window checks the stamina the stage takes; the stage window, once the advent's time is over, refuses to
        // show its rewards. (Entering with a ticket the player does not have is not checked by the game: the server refuses.)
        [Test]
        public void EnteringWithoutStaminaAndTheRewardsOnceTheAdventIsOverAreRefused()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // 4 stamina is one short of the stage's 5.
                ServerAccount account = StartAtTheAdventStages(s, game, a => a.Info.stamina = 4, "Advent_1_01");
                Assert.IsTrue(game.Tap("BattleButton"));
                Assert.IsTrue(game.Tap("StaminaEnterButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Not enough stamina. Refill it?"));
                // The game refuses before sending anything, so the server holds no party.
                Assert.IsNull(account.PartyInDungeon, "no request to enter");
                Assert.IsTrue(game.Tap("CancelButton"));
                Assert.IsTrue(game.Tap("CloseButton"), "the party window's");
                Assert.IsTrue(game.Tap("CloseButton"), "the stage window's");

                // The flag is tapped within the advent's last second, so the stage window opens
                // while the advent is still open.
                game.AddComponent(typeof(AdventDungeonEndsSoon).FullName);
                // 1.5 seconds of real time put the advent's end, 1 second after that Start, half a
                // second behind.
                System.Threading.Thread.Sleep(1500);
                // Lets the stage window finish opening before its rewards button is tapped.
                game.Wait(60);
                Assert.IsTrue(game.Tap("RewardListButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The advent dungeon is not open."));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The server's rules: a stage opens when the one before it in its advent is cleared; entered with advent tickets
        // instead of stamina, the player must have them; the stage's advent points on the return.
        [Test]
        public void TheServerLetsAnAdventStageInOnceTheOneBeforeIsClearedAndWithItsTicket()
        {
            using (var s = new ServerStandIn())
            {
                AccountInfo info = ServerCalls.SignIn(s, "Raider");
                ServerAccount account = s.Server.Accounts.Values.Single();
                var party = new List<long> { ServerCalls.AddHero(info) };
                // Every entry asks to use a ticket, so once a stage is open the only failure left
                // is a missing ticket.
                AdventDungeonEnterPermitInfo Enter(string stage) => ServerCalls.Ask<AdventDungeonEnterPermitInfo>(s, done =>
                    s.Network.AdventDungeon.Enter(new AdventDungeonEnterInfo { TargetStageSpec = stage, PartyMembers = party, IsUseTicket = true }, done));

                // The second stage is refused while the first is not cleared.
                Enter("Advent_1_02");
                Assert.AreEqual(ServerFailureType.AdventDungeon_NotOpenedDungeon, s.LastFailure);
                // The first stage is open, but the player has no ticket yet.
                Enter("Advent_1_01");
                Assert.AreEqual(ServerFailureType.NotEnoughItemCount, s.LastFailure);

                s.Server.GiveItem(account, 100001, 1);
                // Read before entering, to show that a ticket entry leaves the stamina as it was.
                int stamina = info.stamina;
                long id = Enter("Advent_1_01").PartyID;
                // The one item 100001 given above is used up (count 0).
                Assert.AreEqual((0, stamina), (GameServer.Server.MiscItemCount(account, 100001), info.stamina), "the ticket used, no stamina");
                var result = ServerCalls.Ask<AdventDungeonReturnPermitInfo>(s, done =>
                    s.Network.AdventDungeon.Return(new AdventDungeonReturnInfo { PartyID = id, PartyMembers = party }, done));
                // The reply and the account both show the stage's 10 points.
                Assert.AreEqual((10, 10L), (result.TotalAdventPoint, info.adventpoint));
                CollectionAssert.Contains(info.ClearedAdventDungeonStageNames, "Advent_1_01");
                Enter("Advent_1_02");
                // Still refused, now for the missing ticket rather than the closed stage: the
                // second stage is open.
                Assert.AreEqual(ServerFailureType.NotEnoughItemCount, s.LastFailure, "open now");
            }
        }
    }
}
