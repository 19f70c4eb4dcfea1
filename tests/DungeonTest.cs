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
        /// A returning player: the account that the game's guest login finds, made on the server beforehand (a new account
        /// has no heroes) and given what seed gives it. Then the start, up to the main UI.
        /// </summary>
        internal static ServerAccount StartAsPlayer(ServerStandIn s, IsolatedGame game, System.Action<ServerAccount> seed)
        {
            // The token joins "local:" and this device's unique identifier, so it matches the
            // account that the guest login on this machine finds.
            string token = "local:" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            // A refusal is only recorded in LastFailure and answered with FailoverActions.NONE, so
            // nothing is retried.
            Do(s, done => s.Network.Account.Create("Raider", token, PlatformTypes.Local, LanguageType.English, done, f => { s.LastFailure = f; return FailoverActions.NONE; }));
            ServerAccount account = s.Server.Accounts.Values.Single();
            // GiveAParty builds its party on formation spec 101, so the account is given that
            // formation here before any seed runs.
            account.Info.FormationInventory.Add(101);
            // The seed runs before the game logs in, so whatever it sets is what the client loads
            // at start.
            seed(account);

            // The title screen, then the guest login, then its confirmation; each tap must land
            // before the next screen exists.
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OKButton");
            // the heroes' actors are made while the game loads
            for (int i = 0; i < 20 && !game.Tap("CloseButton"); ++i)
                game.Wait(30);
            // Leaving the loop does not mean CloseButton was tapped: after 20 failed tries of 30
            // frames each it gives up, and only this assertion catches that.
            Assert.That(game.Labels(), Has.Member("Title: AccountNameLabel: Raider"), "the main UI, the attendance calendar closed");
            return account;
        }

        /// <summary>Gives the account a hero of that spec in a saved party, its recent one.</summary>
        internal static long GiveAParty(ServerStandIn s, ServerAccount account, string hero = "Archer_01")
        {
            // A fresh party on formation 101, the one StartAsPlayer put in the inventory, with its
            // hero list still empty.
            var party = new PartyInfo { InstanceID = account.NewInstanceID(), FormationSpecIndex = 101, HeroList = new Dictionary<int, long>() };
            party.HeroList[1] = s.Server.HireHero(account, hero).InstanceID;
            // The party is stored under its own instance ID and made the recent one, which the
            // stage's party selection then enters with.
            account.Info.PartyInfo[party.InstanceID] = party;
            account.Info.RecentlyUsedFormationID = party.InstanceID;
            // The hero's instance ID is returned, not the party's.
            return party.HeroList[1];
        }

        // Runs frames until the label shows (the dungeon's loading waits on its actors), at most about forty seconds of game time
        // (or four times that many times 30 frames): frames run on while a request is pending, so a loaded machine needs more.
        internal static void WaitForLabel(IsolatedGame game, string label, int rounds = 10)
        {
            // Each check runs 30 frames more: the default of 10 rounds gives 40 checks, 1200
            // frames, and the 40 rounds the fights pass give 160 checks, 4800 frames. It returns
            // quietly on timeout, so callers assert the label or its outcome themselves.
            for (int i = 0; i < rounds * 4 && !game.Labels().Contains(label); ++i)
                game.Wait(30);
        }

        // The world map is the screen right of the inn's.
        private static void SwipeToTheWorldMap(IsolatedGame game)
        {
            // A drag of -400 on x moves from the inn's screen to the right one;
            // StartAtTheExplorationMap drags +400 for the left one.
            Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
            Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"));
        }

        /// <summary>
        /// Opens the first stage from the world map's Flag1, enters it with the saved party and
        /// gives it up through the exit's confirmation, checking both screens and server state.
        /// </summary>
        [Test]
        public void AScenarioStageIsEnteredWithTheSavedPartyAndGivenUp()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAsPlayer(s, game, a => GiveAParty(s, a));
                SwipeToTheWorldMap(game);

                Assert.IsTrue(game.Tap("Flag1"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinScenarioDungeon(Clone): TitleLabel: Gold Mine",
                    "WinScenarioDungeon(Clone): StageNameLabel: Mine Entrance", "WinScenarioDungeon(Clone): StageNameLabel: Deep Shaft" }));
                // The first EnterButton is the stage window's and opens the party selection on the
                // first stage; the next one enters.
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): StageNameLabel: Mine Entrance"));

                Assert.IsTrue(game.Tap("EnterButton"));
                // The test expects the entry request to be answered by the time Tap returns, since
                // the server's record is read at once.
                Assert.AreEqual("Scenario_1_01", account.PartyInDungeon.StageName);
                // Entry costs 5 stamina: the 30 an untouched account keeps in the busy-hero test
                // less 5 gives 25, matching the 25/30 label.
                Assert.AreEqual(25, account.Info.stamina);
                WaitForLabel(game, "Title: MonsterMaxCountLabel: 1");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: StaminaLabel: 25/30", "Title: MonsterMaxCountLabel: 1" }),
                    "the dungeon's wave gauge: one monster");

                // ExitButton asks to give up, OKButton confirms; after that the server has no
                // party in a dungeon.
                Assert.IsTrue(game.Tap("ExitButton"));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsNull(account.PartyInDungeon);
                Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "back on the world map");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The hero and the stage's goblin fight by their battle tactics until the goblin falls: the victory, then the result.
        [Test]
        public void TheFirstScenarioStageIsFoughtToItsResult()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAsPlayer(s, game, a => GiveAParty(s, a));
                SwipeToTheWorldMap(game);
                // Taps the first test already checked; only the entry itself is asserted here.
                game.Tap("Flag1");
                game.Tap("EnterButton");
                Assert.IsTrue(game.Tap("EnterButton"));
                WaitForLabel(game, "Title: BossMonsterName: Goblin");
                Assert.That(game.Labels(), Has.Member("Title: BossMonsterName: Goblin"), "the stage's boss");

                // The fight needs far longer than loading, hence 40 rounds: 160 checks of 30
                // frames.
                WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                // The clear is on the server before the reward is taken, so it is reported when
                // the fight ends, not by GetRewardButton.
                Assert.That(account.Info.ClearedScenarioDungeonStageNames, Has.Member("Scenario_1_01"), "the clear reported");
                Assert.IsTrue(game.Tap("GetRewardButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "ScenarioDungeonClearResult(Clone): TopGroupLabel: Stage cleared",
                    "ScenarioDungeonClearResult(Clone): ExitButtonLabel: World map" }));

                Assert.IsTrue(game.Tap("ExitButton"));
                Assert.That(game.Labels(), Has.Member("Title: DungeonLabels: Gold Mine"), "back on the world map");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's Knight, from the shop's free summon, in a party made at the first stage's party selection (saved, and
        // the one that enters): its Slash fells the stage's goblin, their hits show as numbers over the goblin and the Knight.
        // The result's Retry enters the stage again, its Next opens the second stage's party selection.
        [Test]
        public void ANewPlayersSummonedKnightClearsTheFirstStageRetriesItAndGoesOnToTheNext()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                // The first icon of the party modification is the new player's only hero, the
                // summoned Knight.
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "PartyNameLabel: Party 1", "LevelLabel: Lv1" }.Select(l => "WinPopUpDungeonPartySelection(Clone): " + l)));
                PartyInfo party = account.Info.PartyInfo.Values.Single();
                // HeroInventory is keyed by the instance ID's text, hence ToString: the party uses
                // formation 101 and holds exactly that one hero.
                Assert.AreEqual((101, account.Info.HeroInventory.Keys.Single()), (party.FormationSpecIndex, party.HeroList.Values.Single().ToString()));
                Assert.IsTrue(game.Tap("EnterButton"));
                // Both flags are or-ed across rounds, so each kind of number need only show at
                // some point, not both at once; the loop stops after 600 rounds of 5 frames, 3000
                // frames.
                bool overGoblin = false, overKnight = false;
                for (int i = 0; i < 600 && !(overGoblin && overKnight); ++i)
                {
                    game.Wait(5);
                    // A round counts only once a label "Title: Label: " followed by a whole number
                    // shows; 14 is that prefix's length, so "Title: Label: 37" leaves "37", which
                    // parses.
                    if (!game.Labels().Any(l => l.StartsWith("Title: Label: ") && int.TryParse(l.Substring(14), out _)))
                        continue;
                    overGoblin |= game.Find("RedNumUI(Clone)") != null || game.Find("CriticalNumUI(Clone)") != null;
                    overKnight |= game.Find("WhiteNumUI(Clone)") != null || game.Find("WhiteCriticalNumUI(Clone)") != null;
                }
                Assert.AreEqual((true, true), (overGoblin, overKnight), "damage numbers over the goblin and the Knight");
                WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                Assert.That(account.Info.ClearedScenarioDungeonStageNames, Has.Member("Scenario_1_01"), "the clear reported");
                // One clear of the first stage gives its hero 20 experience.
                Assert.AreEqual(20, account.Info.HeroInventory.Values.Single().CurrentExp, "the stage's hero experience");
                Assert.IsTrue(game.Tap("GetRewardButton"));
                Assert.That(game.Labels(), Has.Member("ScenarioDungeonClearResult(Clone): TopGroupLabel: Stage cleared"));

                // The result's buttons do nothing until its rewards are shown, so Retry is tapped
                // until the first stage's party selection opens again.
                TapUntilTheLabelShows(game, "RetryButton", "WinPopUpDungeonPartySelection(Clone): StageNameLabel: Mine Entrance");
                Assert.IsTrue(game.Tap("EnterButton"));
                // Two entries have been paid by now: at the 5 per entry of the first test, 30 − 5
                // − 5 = 20.
                Assert.AreEqual(20, account.Info.stamina, "the stage entered again");
                WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                // Next, unlike Retry, opens the party selection of the second stage, Deep Shaft.
                TapUntilTheLabelShows(game, "NextButton", "WinPopUpDungeonPartySelection(Clone): StageNameLabel: Deep Shaft");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // A new player's hero clears the two Normal stages, which opens the Hard one. The stage window, opened on the last stage
        // entered, switched to Hard shows and enters the Hard stage, not the Normal stage it opened on.
        [Test]
        public void SwitchingTheStageWindowToHardShowsAndEntersTheHardStage()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("EnterButton"));
                WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                Assert.IsTrue(game.Tap("GetRewardButton"));
                TapUntilTheLabelShows(game, "NextButton", "WinPopUpDungeonPartySelection(Clone): StageNameLabel: Deep Shaft");
                // Enters the second stage with the same saved party.
                Assert.IsTrue(game.Tap("EnterButton"));
                WaitForLabel(game, "Title: GetRewardLabel: Get the rewards", 40);
                Assert.That(account.Info.ClearedScenarioDungeonStageNames, Has.Member("Scenario_1_02"), "the second stage cleared");
                Assert.IsTrue(game.Tap("GetRewardButton"));
                // Leaves the second result for the world map; Flag1 below then opens on Deep
                // Shaft, the last stage entered.
                TapUntilTheLabelShows(game, "ExitButton", "Title: DungeonLabels: Gold Mine");

                Assert.IsTrue(game.Tap("Flag1"));
                // HardButton switches the open window; the window's Enter must then follow the
                // Hard stage shown, not the Normal one it opened on.
                Assert.IsTrue(game.Tap("HardButton"));
                Assert.That(game.Labels(), Has.Member("WinScenarioDungeon(Clone): StageNameLabel: Collapsed Vein"));
                Assert.That(game.Labels(), Has.No.Member("WinScenarioDungeon(Clone): StageNameLabel: Deep Shaft"), "the Normal stage no longer shown");
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): StageNameLabel: Collapsed Vein"), "the Hard stage's party selection");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // Taps the button until that label shows (the result's buttons answer once its rewards are shown, the hero detail's
        // once its hero's picture is loaded).
        internal static void TapUntilTheLabelShows(IsolatedGame game, string button, string label)
        {
            // Up to 40 taps, each followed by 30 frames; the label is checked before every tap, so
            // the button is never tapped once it shows. A tap's result is ignored because early
            // taps may land before the button answers.
            for (int i = 0; i < 40 && !game.Labels().Contains(label); ++i)
            {
                game.Tap(button);
                game.Wait(30);
            }
            // Fails if 40 tries were not enough.
            Assert.That(game.Labels(), Has.Member(label));
        }

        // A new player's hero, in the party saved at the first stage's party selection, then sent to train: the party is
        // refused at the stage's entry with the busy hero's message, and the training room shows its trainee once.
        [Test]
        public void AHeroInTrainingIsRefusedAtTheStagesEntry()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Saves the party at the first stage's party selection, then closes that selection
                // and the stage window and drags back to the inn.
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("WinPopUpDungeonPartySelection(Clone)/CloseButton"));
                Assert.IsTrue(game.Tap("WinScenarioDungeon(Clone)/CloseButton"));
                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));

                // Through the inn's menu to the training room, its fourth tab, the first train
                // button, the hero, and the confirmation.
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_TrainingRoom"));
                Assert.IsTrue(game.Tap("TabList/3"));
                Assert.IsTrue(game.Tap("AREA/item(Clone)/StartGroup/TrainButton#1"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The server holds one training record, so the hero is busy from here on.
                Assert.AreEqual(1, account.Info.TrainingRoomInfo.Count);
                Assert.IsTrue(game.Tap("WinTrainingRoom(Clone)/TabController/CloseButton"));

                SwipeToTheWorldMap(game);
                Assert.IsTrue(game.Tap("Flag1"));
                // Opens the party selection; each EnterButton in the loop below asks to enter and
                // is refused.
                Assert.IsTrue(game.Tap("EnterButton"));
                // refused twice, each refusal's refresh making the hero objects anew: the room takes the first refresh's hero as its
                // trainee (the first one's actor stays in the inn), and after the second looks for trainees again (every 5 s)
                dynamic trainees = game.Find("GameInstance").GetComponent("GameInstance").PlayerData.TrainingDataManager;
                for (int refusal = 0; refusal < 2; ++refusal)
                {
                    Assert.IsTrue(game.Tap("EnterButton"));
                    Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: A hero of the party is busy elsewhere."));
                    Assert.IsTrue(game.Tap("OKButton"));
                    // Waits up to 40 times 10 frames for the room's first slot to hold a trainee
                    // again after the refresh.
                    for (int i = 0; i < 40 && trainees.GetTrainee(0).Trainee == null; ++i)
                        game.Wait(10);
                }
                // 160 frames give the room's periodic look for trainees time to run; a trainee in
                // the second slot would mean the hero was shown twice.
                game.Wait(160);
                Assert.IsNull(trainees.GetTrainee(1).Trainee, "the trainee shown once");
                // An empty log also passes this; the refusals themselves are proven by the message
                // asserted in the loop.
                Assert.That(s.Server.ErrorLog.Select(l => l.Message), Is.All.StartsWith("[ErrorFailureType] Dungeon_BusyHero"), "the refusals reported, nothing else");
                Assert.IsNull(account.PartyInDungeon);
                // A refused entry costs no stamina: the account keeps its 30.
                Assert.AreEqual(30, account.Info.stamina);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>
        /// Without a party at full stamina the client asks for heroes first; with a party but 4
        /// stamina, below the 5 an entry costs, it offers a refill. Either way no request reaches
        /// the server.
        /// </summary>
        [TestCase(false, 30, "WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first.")]
        [TestCase(true, 4, "WinSimpleConfirm(Clone): MessageLabel: Not enough stamina. Refill it?")]
        public void EnteringWithoutAPartyOrStaminaIsRefused(bool withParty, int stamina, string message)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAsPlayer(s, game, a =>
                {
                    if (withParty)
                        GiveAParty(s, a);
                    a.Info.stamina = stamina;
                });
                SwipeToTheWorldMap(game);
                game.Tap("Flag1");
                game.Tap("EnterButton");
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member(message));
                Assert.IsNull(account.PartyInDungeon, "no request to enter");
                // The seeded stamina is unchanged.
                Assert.AreEqual(stamina, account.Info.stamina);
            }
        }

        // A new user's party, made at the first stage's party selection, is left in the dungeon (the game was closed in it):
        // the next start asks to go back to it, else to give it up.
        [TestCase(true)]
        [TestCase(false)]
        public void APartyLeftInADungeonIsTakenBackToItOrGivenUp(bool goBack)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
                HeroUiTest.OpenThePartyModification(game);
                game.Tap("Icons/0/StandardIcon(Clone)");
                game.Tap("RightButton");
                Assert.IsTrue(game.Tap("EnterButton"));
                // The party's ID is kept to tell a resumed party from a newly entered one.
                long partyID = account.PartyInDungeon.PartyID;
                // A second game is started from the first while the server still has the party in
                // the dungeon.
                using (var next = new IsolatedGame(game))
                {
                    next.Tap("TouchTheScreenTexture");
                    WaitForLabel(next, "WinSimpleConfirm(Clone): MessageLabel: Your party is still in a dungeon. Go back to it?");
                    Assert.That(next.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Your party is still in a dungeon. Go back to it?"));
                    if (goBack)
                    {
                        Assert.IsTrue(next.Tap("OKButton"));
                        WaitForLabel(next, "Title: MonsterMaxCountLabel: 1");
                        Assert.That(next.Labels(), Has.Member("Title: MonsterMaxCountLabel: 1"), "in the dungeon again");
                        // The same party ID shows the dungeon was resumed, not entered anew.
                        Assert.AreEqual(partyID, account.PartyInDungeon.PartyID);
                    }
                    else
                    {
                        // CancelButton does not give up at once: it asks again, and only the
                        // second OKButton ends the dungeon.
                        Assert.IsTrue(next.Tap("CancelButton"));
                        Assert.That(next.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Give up the battle and return to the inn?"));
                        Assert.IsTrue(next.Tap("OKButton"));
                        Assert.That(next.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The party came back from the dungeon."));
                        Assert.IsNull(account.PartyInDungeon);
                        // Giving up also clears the unfinished dungeon record, so the next start
                        // does not ask again.
                        Assert.IsFalse(account.Info.HasUnfinishedDungeonRecord);
                    }
                    Assert.AreEqual(1f, next.TimeScale, "no exception on the way");
                }
            }
        }

        // A hero in a saved party, the first exploration region open and its tutorial done; the exploration map is the
        // screen left of the inn's.
        private static ServerAccount StartAtTheExplorationMap(ServerStandIn s, IsolatedGame game, long gold)
        {
            // The seed saves a party, opens exploration region 1, marks its tutorial done and sets
            // the gold the test passes.
            ServerAccount account = StartAsPlayer(s, game, a =>
            {
                GiveAParty(s, a);
                a.Info.UnlockedExplorationRegions.Add(1);
                a.Info.IsExplorationTutoCleared = true;
                a.Info.gold = gold;
            });
            // A drag of +400 on x moves from the inn's screen to the exploration map on its left.
            Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
            Assert.That(game.Labels(), Has.Member("Title: SpotName_Ready: Hidden Spring"));
            return account;
        }

        /// <summary>
        /// Opens the spot's ready window and puts the saved hero into the exploration party.
        /// </summary>
        private static void ReadyAndChooseTheHero(IsolatedGame game)
        {
            Assert.IsTrue(game.Tap("SpotButton"));
            Assert.That(game.Labels(), Has.Member("WinPopUpExplorationReady(Clone): RegionName: Whispering Forest : Hidden Spring"));
            Assert.IsTrue(game.Tap("PartyModifyButton"));
            Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"), "the hero in the candidates' list");
            Assert.IsTrue(game.Tap("ConfirmButton"));
            // The number before the slash is the party's power, 0 and red with no hero as the
            // later test shows; 12 against 10 is not red.
            Assert.That(game.Labels(), Has.Member("WinPopUpExplorationReady(Clone): PartyPowerText: 12/10"));
        }

        /// <summary>
        /// Starts an exploration with the hero and finishes it at once for gems, with no guerrilla
        /// dungeon found.
        /// </summary>
        [Test]
        public void AnExplorationStartsWithAHeroAndIsFinishedAtOnceForGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtTheExplorationMap(s, game, 500);
                long gems = account.Info.cash;
                ReadyAndChooseTheHero(game);
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.AreEqual(1, account.Info.PartiesInExploration.Count);
                // Starting costs the area 100 gold: 500 − 100 = 400.
                Assert.AreEqual(400, account.Info.gold, "the area's 100 gold");
                Assert.That(game.Labels(), Has.Member("Title: SpotName_Playing: Hidden Spring"));

                Assert.IsTrue(game.Tap("ImmediatelyCompleteButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: The party is back from its exploration.\nIt found no guerrilla dungeon. Explore again?"));
                CollectionAssert.IsEmpty(account.Info.PartiesInExploration);
                // Finishing at once is paid in gems, so cash drops below what the account had
                // before.
                Assert.Less(account.Info.cash, gems);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        /// <summary>
        /// A started exploration called back and confirmed leaves no party exploring and returns
        /// the spot to its ready state; the gold spent is not checked.
        /// </summary>
        [Test]
        public void AnExplorationUnderWayIsCalledBack()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtTheExplorationMap(s, game, 500);
                ReadyAndChooseTheHero(game);
                game.Tap("EnterButton");
                Assert.IsTrue(game.Tap("CancelButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Call the party back? The gold spent is not returned."));
                Assert.IsTrue(game.Tap("OKButton"));
                CollectionAssert.IsEmpty(account.Info.PartiesInExploration);
                Assert.That(game.Labels(), Has.Member("Title: SpotName_Ready: Hidden Spring"));
            }
        }

        // The hero taken out of the party again: the window shows an empty party's power and time, not the hero's.
        [Test]
        public void AHeroTakenOutOfTheExplorationPartyTakesItsPowerWithIt()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartAtTheExplorationMap(s, game, 500);
                ReadyAndChooseTheHero(game);
                Assert.IsTrue(game.Tap("PartyModifyButton"));
                // Tapping the same first icon again takes the hero out.
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"), "the hero deselected");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPopUpExplorationReady(Clone): PartyPowerText: [ff3c3c]0[-]/10",
                    "WinPopUpExplorationReady(Clone): DurationText: 01:00:00" }), "the empty party's power (in red) and the area's full time");
            }
        }

        /// <summary>
        /// With no hero and 500 gold the client asks for heroes; with the hero but 50 gold, below
        /// the area's 100, it refuses for gold. No exploration starts and no gold is taken.
        /// </summary>
        [TestCase(false, 500, "WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first.")]
        [TestCase(true, 50, "WinSimpleNotification(Clone): MessageLabel: You do not have enough gold.")]
        public void AnExplorationWithoutHeroesOrGoldIsRefused(bool withHero, long gold, string message)
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtTheExplorationMap(s, game, gold);
                if (withHero)
                    ReadyAndChooseTheHero(game);
                else
                    game.Tap("SpotButton");
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.That(game.Labels(), Has.Member(message));
                CollectionAssert.IsEmpty(account.Info.PartiesInExploration);
                Assert.AreEqual(gold, account.Info.gold);
            }
        }
    }
}
