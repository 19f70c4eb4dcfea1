using System.Collections.Generic;
using System.Linq;
using GameServer;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using static Program.Tests.ServerCalls;

namespace Program.Tests
{
    /// <summary>The dungeons from the start: the world map (a swipe from the inn), a stage, the party, the dungeon.</summary>
    [TestFixture]
    public class DungeonTest
    {
        /// <summary>
        /// A returning player: the account that the game's guest login finds, made on the server beforehand with a hero in a
        /// saved party (a new account has none). Then the start, up to the main UI.
        /// </summary>
        internal static ServerAccount StartAsPlayerWithAParty(ServerStandIn s, IsolatedGame game)
        {
            string token = "local:" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            Do(s, done => s.Network.Account.Create("Raider", token, PlatformTypes.Local, LanguageType.English, done, f => { s.LastFailure = f; return FailoverActions.NONE; }));
            ServerAccount account = s.Server.Accounts.Values.Single();
            var party = new PartyInfo { InstanceID = account.NewInstanceID(), FormationSpecIndex = 101, HeroList = new Dictionary<int, long>() };
            party.HeroList[1] = s.Server.HireHero(account, "Archer_01").InstanceID;
            account.Info.FormationInventory.Add(party.FormationSpecIndex);
            account.Info.PartyInfo[party.InstanceID] = party;
            account.Info.RecentlyUsedFormationID = party.InstanceID;

            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OkButton");
            // the hero's actor is made while the game loads
            for (int i = 0; i < 20 && !game.Tap("CloseButton"); ++i)
                game.Wait(30);
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Raider"), "the main UI, the attendance calendar closed");
            return account;
        }

        // Runs frames until the label shows (the dungeon's loading waits on its actors), at most about ten seconds of game time.
        internal static void WaitForLabel(IsolatedGame game, string label)
        {
            for (int i = 0; i < 10 && !game.Labels().Contains(label); ++i)
                game.Wait(30);
        }

        // The world map is the screen right of the inn's.
        private static void SwipeToTheWorldMap(IsolatedGame game)
        {
            Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
            Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"));
        }

        [Test]
        public void AScenarioStageIsEnteredWithTheSavedPartyAndGivenUp()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAsPlayerWithAParty(s, game);
                SwipeToTheWorldMap(game);

                Assert.IsTrue(game.Tap("DungeonFlags"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinScenarioDungeon(Clone): TitleLabel: Gold Mine",
                    "WinScenarioDungeon(Clone): StageNameLabel: Mine Entrance", "WinScenarioDungeon(Clone): StageNameLabel: Deep Shaft" }));
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): StageNameLabel: Mine Entrance"));

                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.AreEqual("Scenario_1_01", account.PartyInDungeon.StageName);
                Assert.AreEqual(25, account.Info.stamina);
                WaitForLabel(game, "Title: MonsterMaxCountLabel: 1");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: StaminaLabel: 25/30", "Title: MonsterMaxCountLabel: 1" }),
                    "the dungeon's wave gauge: one monster");

                Assert.IsTrue(game.Tap("ExitButton"));
                Assert.IsTrue(game.Tap("OkButton"));
                Assert.IsNull(account.PartyInDungeon);
                Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "back on the world map");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }
    }
}
