/*
 * NUnit tests that drive the game's quest screens by tapping, typing and dragging named UI objects
 * in an IsolatedGame, while a ServerStandIn holds the account those actions change. Each test
 * creates both in using blocks and reaches the main UI through the shared start-up helpers. It
 * then checks the visible labels alongside the server-side account fields that the taps changed.
 * The main-quest helpers chain together: PlayTheMainQuest takes, plays and completes one quest at
 * the pub through TapTheHeroThrice. TheFirstTwoMainQuestsOpenTheExploration runs it twice, so
 * later tests start with the exploration open. Most tests end by asserting the game's time scale
 * is still 1.
 */
using System.Linq;
using GameServer;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The quest jobs from the main UI, through the example's Host with the server stand-in in-process.</summary>
    [TestFixture]
    public class QuestUiTest
    {
        // A new user's start, to the main UI with the attendance calendar closed; the account on the server.
        private static ServerAccount NewUser(ServerStandIn s, IsolatedGame game)
        {
            // None of the start-up taps are asserted, so a screen that does not appear is passed
            // over here. The final Single() still fails unless the server holds exactly one
            // account.
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OKButton");
            game.Type("NameInput", "Innkeeper");
            game.Wait(300);
            game.Tap("CloseButton");
            return s.Server.Accounts.Values.Single();
        }

        // A new user, with the hero of the shop's free summon, the shop closed.
        private static ServerAccount NewUserWithAHero(ServerStandIn s, IsolatedGame game)
        {
            // HeroUiTest's helper does the free summon; the two asserted taps then confirm it and
            // close the shop, so callers continue from the main UI.
            ServerAccount account = HeroUiTest.NewUserWithAHero(s, game);
            Assert.IsTrue(game.Tap("ConfirmButton"));
            Assert.IsTrue(game.Tap("TabController/CloseButton"));
            return account;
        }

        // The main quest's three taps on the inn's hero (picked under the tap). The hero may be on any of the inn's floors:
        // when it is out of view, the view is swept up and down and the tap tried again.
        private static void TapTheHeroThrice(IsolatedGame game, ServerAccount account)
        {
            // the Knight's and the Paladin's actors are both of the Knight's prefab
            string hero = "Knight-" + account.Info.HeroInventory.Values.First().InstanceID + "/PickingHitBox";
            // taps counts only successful taps on the hero. The loop stops after three of them or
            // after 100 iterations, and a shortfall then shows up as the missing goal message
            // below.
            int taps = 0;
            for (int i = 0; i < 100 && taps < 3; ++i)
            {
                if (game.Tap(hero))
                    ++taps;
                else
                {
                    game.Wait(10);
                    // Only misses drag the camera, and the direction flips every six iterations: i
                    // from 0 to 5 drags by -300, 6 to 11 by +300, and 12 to 17 by -300 again. This
                    // sweeps the floors both ways until the hero is in view.
                    game.Drag("CameraDragHandler", 0, i / 6 % 2 == 0 ? -300 : 300);
                }
            }
            Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The quest's goal is reached."));
        }

        // The main quest due, taken at the pub, its three taps and its completion there; the content it opens confirmed by
        // its description (a floor's closes the pub).
        private static void PlayTheMainQuest(IsolatedGame game, ServerAccount account, string opens)
        {
            Assert.IsTrue(game.Tap("MenuItem_Pub"));
            // StartButton in the not-cleared area takes the pending main quest, and the OK tap
            // confirms it before the hero is tapped.
            Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/StartButton"));
            Assert.IsTrue(game.Tap("OKButton"));
            TapTheHeroThrice(game, account);
            Assert.IsTrue(game.Tap("OKButton"));
            // The pub is reopened after the goal message so the quest can be handed in there.
            Assert.IsTrue(game.Tap("MenuItem_Pub"));
            game.Tap("SkipButton");     // the first quest's pub dialog
            Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/CompleteButton"));
            // With opens null, no unlock popup is expected and none is checked. Otherwise its
            // description must match the given text exactly before it is confirmed.
            if (opens != null)
            {
                Assert.That(game.Labels(), Has.Member("WinOpenContentConfirm(Clone): DescriptionLabel: " + opens));
                Assert.IsTrue(game.Tap("ConfirmButton"));
            }
            Assert.IsTrue(game.Tap("WinPopUpPubCommissionResult(Clone)/ConfirmButton"));
            // Left unasserted because a floor's unlock closes the pub, so WinPub may no longer be
            // there to close.
            game.Tap("WinPub(Clone)/CloseButton");
        }

        [Test]
        public void QuestsReachedAreClearedForTheirRewardsInTheQuestWindow()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUser(s, game);
                AccountInfo info = account.Info;
                int stamina = info.stamina;
                // The mission counter is raised straight on the server by 2 for DeadHeroCount. The
                // daily mission therefore reads 2/2 as soon as the quest window opens, without any
                // dungeon being played.
                GameServer.Server.CountMission(account, QuestSpec.MissionTypes.DeadHeroCount, 2);     // two heroes fell in a dungeon
                Assert.IsTrue(game.Tap("MenuCategory_Quest"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MissionText: 2 heroes fall in the dungeons", "ProgressLabel: 2/2" }.Select(l => "WinQuest(Clone): " + l)));

                // The weekly mission is not reached yet: its button takes nothing.
                Assert.IsTrue(game.Tap("TabList/1"), "the weekly tab");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MissionText: Complete 1 daily mission(s)", "ProgressLabel: 0/1" }.Select(l => "WinQuest(Clone): " + l)));
                // The tap on the unmet weekly reward finds its button, but the weekly clear list
                // must stay empty.
                Assert.IsTrue(game.Tap("Weekly/List/AREA/item(Clone)/RewardButton"));
                Assert.IsEmpty(info.WeeklyMissionClearList);
                Assert.IsTrue(game.Tap("TabList/0"), "the daily tab");
                // Claiming the daily mission pays 10, as the gained-amount popup shows, and it
                // meets the weekly goal of one daily mission.
                Assert.IsTrue(game.Tap("Daily/List/AREA/item(Clone)/RewardButton"));
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 10"));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("TabList/1"), "the weekly tab");
                // With the daily mission cleared, the same weekly button now pays 5.
                Assert.IsTrue(game.Tap("Weekly/List/AREA/item(Clone)/RewardButton"));
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 5"));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Tap("TabList/2"), "the achievements' tab");
                Assert.IsTrue(game.Tap("Achievement/List/AREA/item(Clone)/RewardButton"));
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGained(Clone): AmountLabel: 100"));

                // Cash ends at the initial gem amount plus the daily 10, stamina at its starting
                // value plus the weekly 5, and the quest score at 15.
                Assert.AreEqual((SharedConstants.InitialGemAmount + 10, stamina + 5, 15L), (info.cash, info.stamina, info.QuestScore));
                // Each clear list holds exactly one mission id: daily 1, weekly 4, achievement 2.
                Assert.AreEqual((1, 4, 2), (info.DailyMissionClearList.Single(), info.WeeklyMissionClearList.Single(), info.AchievementClearList.Single()));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The Hard stage's goblin chief is too strong for one archer: the hero's death is reported for the missions.
        [Test]
        public void AHeroFallenInAScenarioStageCountsForTheMissions()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // The setup callback gives the account a party and records the first two scenario
                // stages as cleared before the UI plays.
                ServerAccount account = DungeonTest.StartAsPlayer(s, game, a =>
                {
                    DungeonTest.GiveAParty(s, a);
                    a.Info.ClearedScenarioDungeonStageNames.AddRange(new[] { "Scenario_1_01", "Scenario_1_02" });
                });
                Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));
                Assert.IsTrue(game.Tap("Flag1"));
                Assert.IsTrue(game.Tap("HardButton"));
                Assert.IsTrue(game.Tap("StageItem(Clone)"));
                Assert.IsTrue(game.Tap("EnterButton"));
                Assert.IsTrue(game.Tap("EnterButton"));
                // The test waits until the give-up title appears, then asserts it is present, so a
                // timeout fails here rather than later.
                DungeonTest.WaitForLabel(game, "Title: ReturnToInnLabel: Give up", 40);
                Assert.That(game.Labels(), Has.Member("Title: ReturnToInnLabel: Give up"));
                // The server's daily DeadHeroCount state is already 1 right after the fall, before
                // the party returns to the inn.
                Assert.AreEqual(1, account.Info.DailyMissionStates["DeadHeroCount"]);

                Assert.IsTrue(game.Tap("ReturnToInnButton"));
                Assert.IsTrue(game.Tap("MenuCategory_Quest"));
                // The daily mission and the achievement reached (its "Quest reached" message may come and go while a tap's frames run).
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinQuest(Clone): MissionText: 2 heroes fall in the dungeons", "WinQuest(Clone): ProgressLabel: 1/2" }));
                Assert.IsTrue(game.Tap("TabList/2"), "the achievements' tab");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinQuest(Clone): MissionText: A hero falls in the dungeons 1 time(s)", "WinQuest(Clone): ProgressLabel: 1/1" }));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheInnsQuestListTellsANewUserTheFirstMainQuestIsWaiting()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser(s, game);
                // A brand-new user has taken no quest yet, so the quest info list must flag the
                // first main quest as new.
                Assert.IsTrue(game.Tap("QuestInfoButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "Title: NewLabel: New!", "Title: NewQuestLabel: A new main quest is waiting at the pub." }));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheFirstMainQuestIsStartedAtThePubCountedThenCompletedForItsRewards()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                // Gold is captured before the quest so the reward can be checked relative to the
                // starting amount.
                long gold = account.Info.gold;
                Assert.IsTrue(game.Tap("MenuCategory_Inn"));
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "QuestTitle: Story 1", "QuestSimpleExplain: Wake the Heroes",
                    "QuestClearCondition: To do: Tap your heroes in the inn 3 times" }.Select(l => "WinPub(Clone): " + l)));
                Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/StartButton"));
                Assert.IsTrue(game.Tap("OKButton"));
                TapTheHeroThrice(game, account);
                // The server's progress counter reads 3 right after the three taps, before the
                // quest is handed in.
                Assert.AreEqual(3, account.Info.MainQuestInfo.CurrentProgress);
                // Left unasserted; the test only dismisses whatever popup follows the goal
                // message.
                game.Tap("OKButton");

                // Back at the pub the innkeeper speaks, once (the quest's dialog status on the server).
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                Assert.That(game.Labels(), Has.Member("N07.WinPopUpStoryScriptPlayer(Clone): ScriptLabel: Heroes asleep on duty? Give them a shake!"));
                // Of the five dialog flags, only the first is set once the innkeeper's line has
                // shown.
                Assert.AreEqual(new[] { true, false, false, false, false }, account.Info.MainQuestInfo.DialogShown);
                Assert.IsTrue(game.Tap("SkipButton"));
                Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/CompleteButton"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "GemValue: 5", "GoldValue: 500", "CountLabel: 1" }.Select(l => "WinPopUpPubCommissionResult(Clone): " + l)));
                // The quest index moves to 2, and gold ends 100 below its start plus the 500
                // reward, so 1000 becomes 1400. One item 1000004 is added, matching CountLabel 1.
                Assert.AreEqual((2, gold - 100 + 500, 1), (account.Info.MainQuestInfo.CurrentQuestIndex, account.Info.gold, GameServer.Server.MiscItemCount(account, 1000004)));
                // Completion resets all five dialog flags to false.
                Assert.AreEqual(new bool[5], account.Info.MainQuestInfo.DialogShown, "the next quest's dialogs to be shown again");
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The main quests 1 and 2, taken and completed at the pub: the second opens the exploration map's first region.
        internal static void TheFirstTwoMainQuestsOpenTheExploration(IsolatedGame game, ServerAccount account)
        {
            Assert.IsTrue(game.Tap("MenuCategory_Inn"));
            // The first quest's unlock is not checked, and the second must announce the
            // exploration. Afterwards the unlocked regions list is exactly { 1 }.
            PlayTheMainQuest(game, account, null);
            PlayTheMainQuest(game, account, "The exploration map is open: send your heroes out from it.");
            Assert.AreEqual(new[] { 1 }, account.Info.UnlockedExplorationRegions);
        }

        // The locked exploration spot names the main quest that opens it; the quests played in turn at the pub, the second
        // opens the exploration, where the hero sets out.
        [Test]
        public void TheExplorationOpensWithTheMainQuestItsLockedSpotNames()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                // Before the quests, the same drag and tap reach the spot, but it only answers
                // with a notification naming main quest 2. The -400 drag then brings the view
                // back.
                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
                Assert.IsTrue(game.Tap("SpotButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Opens with the main quest Beyond the Inn (2)."));
                Assert.IsTrue(game.Tap("OKButton"));
                Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));

                TheFirstTwoMainQuestsOpenTheExploration(game, account);

                // After the two quests, the same drag and tap open the spot's window, and a party
                // can be formed.
                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
                Assert.IsTrue(game.Tap("SpotButton"));
                Assert.IsTrue(game.Tap("PartyModifyButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"), "the hero in the candidates' list");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("EnterButton"));
                // Exactly one party is out exploring, and the playing spot's title confirms it.
                Assert.AreEqual(1, account.Info.PartiesInExploration.Count);
                Assert.That(game.Labels(), Has.Member("Title: SpotName_Playing: Hidden Spring"));
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The third main quest opens the alchemy room, whose Potion the hero makes from the Fodder of the exploration (finished
        // at once for gems, again while it brings none); the fourth opens the restaurant. The Potion goes into the first stage.
        [Test]
        public void TheMainQuestsAfterTheSecondOpenTheAlchemyRoomAndTheRestaurant()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                TheFirstTwoMainQuestsOpenTheExploration(game, account);
                // Quests 3 and 4 are played in turn, each with its unlock description checked.
                PlayTheMainQuest(game, account, "The alchemy room is open: its heroes make potions.");
                PlayTheMainQuest(game, account, "The restaurant is open: its heroes cook food.");
                Assert.IsTrue(game.Tap("MenuItem_Restaurant"));
                Assert.That(game.Labels(), Has.Member("WinRestaurant(Clone): MainTitleLabel: Class 1 Restaurant"));
                Assert.IsTrue(game.Tap("WinRestaurant(Clone)/CloseButton"));

                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
                Assert.IsTrue(game.Tap("SpotButton"));
                Assert.IsTrue(game.Tap("PartyModifyButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"), "the hero in the candidates' list");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The test explores until the account holds item 301, at most ten times. For i ==
                // 0 the || short-circuits, so OKButton is only tapped to explore again after a
                // previous result.
                for (int i = 0; i < 10 && GameServer.Server.MiscItemCount(account, 301) == 0; ++i)
                {
                    Assert.IsTrue(i == 0 || game.Tap("OKButton"), "explore again");
                    Assert.IsTrue(game.Tap("EnterButton"));
                    Assert.IsTrue(game.Tap("ImmediatelyCompleteButton"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                }
                // Cancel closes the spot window, and the -400 drag returns the view before the
                // alchemy room is opened.
                Assert.IsTrue(game.Tap("CancelButton"));
                Assert.IsTrue(game.Drag("CameraDragHandler", -400, 0));

                Assert.IsTrue(game.Tap("MenuItem_AlchemyRoom"));
                Assert.IsTrue(game.Tap("StartGroup/StartButton"));
                Assert.IsTrue(game.Tap("HeroController/ListContents/AREA/InventoryRowHero(Clone)/Icons/0/StandardIcon(Clone)#1"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // The potion is finished at once and confirmed, so the count can be checked
                // without waiting.
                Assert.IsTrue(game.Tap("InProgressButtonGroup/InstantCompleteButton"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                // Exactly one item 306 must now be in the inventory.
                Assert.AreEqual(1, GameServer.Server.MiscItemCount(account, 306), "a Potion");

                // the Potion is the help item the party brings into the first stage
                Assert.IsTrue(game.Tap("WinAlchemyRoom(Clone)/CloseButton"));
                // The shared helper opens the party screen, where the hero is picked and the help
                // item chosen.
                HeroUiTest.OpenThePartyModification(game);
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("RightButton"));
                Assert.IsTrue(game.Tap("HelpItemButton"));
                Assert.IsTrue(game.Tap("ConsumableController/ListContents/AREA/InventoryRowConsumable(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.That(game.Labels(), Has.Member("WinPopUpSelectHelpItem(Clone): PotionName: Potion").And.Member("WinPopUpSelectHelpItem(Clone): PotionDesc: HP [3fa9f5]+10%[-]"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpDungeonPartySelection(Clone): HelpItemNameLabel: Potion"));
                Assert.IsTrue(game.Tap("EnterButton"));
                // Entering the stage takes the Potion out of the inventory: its count goes from 1
                // to 0.
                Assert.AreEqual(0, GameServer.Server.MiscItemCount(account, 306), "the Potion brought");
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void TheMainQuestIsNotStartedWithoutAFreeHero()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // This user has no summoned hero, so no hero is free for the quest.
                ServerAccount account = NewUser(s, game);
                game.Tap("MenuCategory_Inn");
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                Assert.IsTrue(game.Tap("MainQuestController/NotClearedArea/StartButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: No hero is free."));
                // CurrentInstanceID staying 0 shows that the server recorded no started main
                // quest.
                Assert.AreEqual(0L, account.Info.MainQuestInfo.CurrentInstanceID);
            }
        }

        // The pub's list shows its two requests' rows and no row template (whose labels said Done and Given up).
        [Test]
        public void ThePubListsOnlyItsRequestsNoneGivenUp()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                NewUser(s, game);
                game.Tap("MenuCategory_Inn");
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                // Exactly two Take labels are counted, one per request row.
                Assert.AreEqual(2, game.Labels().Count(l => l == "WinPub(Clone): ReceiveButtonLabel: Take"));
                // No label may end in Given up or in CompleteLabel: Done, so the list holds no
                // extra rows.
                Assert.That(game.Labels(), Has.None.EndsWith("Given up").And.None.EndsWith("CompleteLabel: Done"));
                Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
            }
        }

        // The pub's request for three Timber taken, two explorations each find two: the second's are stacked on the first's,
        // and the pub's menu item then shows its point (the request met), as after the first it does not.
        [Test]
        public void TheTimberOfASecondExplorationMeetsThePubsRequestAndThePubShowsIt()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUserWithAHero(s, game);
                TheFirstTwoMainQuestsOpenTheExploration(game, account);
                Assert.IsTrue(game.Tap("MenuItem_Pub"));
                Assert.IsTrue(game.Tap("AREA/item(Clone)/ReceiveButton#1"), "the list's first, by its spec: Timber for the Roof");
                // Exactly one commission is taken, and its spec index is 101.
                Assert.AreEqual(101, account.Info.PubRequestInfo.PurchasedCommissionList.Values.Single().RequestSpecIndex);
                Assert.IsTrue(game.Tap("WinPub(Clone)/CloseButton"));
                Assert.IsTrue(game.Drag("CameraDragHandler", 400, 0));
                Assert.IsTrue(game.Tap("SpotButton"));
                Assert.IsTrue(game.Tap("PartyModifyButton"));
                Assert.IsTrue(game.Tap("Icons/0/StandardIcon(Clone)"));
                Assert.IsTrue(game.Tap("ConfirmButton"));
                for (int i = 0; i < 2; ++i)
                {
                    Assert.IsTrue(i == 0 || game.Tap("OKButton"), "explore again");
                    Assert.IsTrue(game.Tap("EnterButton"));
                    // The seed is set before each immediate completion so that both explorations
                    // give the same finds.
                    s.Server.BattleAndShopSeed = 2;     // its finds: Timber, then Fodder twice
                    Assert.IsTrue(game.Tap("ImmediatelyCompleteButton"));
                    Assert.IsTrue(game.Tap("ConfirmButton"));
                    // Each exploration adds two items 300001, so the count is 2 after the first
                    // pass and 4 after the second.
                    Assert.AreEqual(2 * (i + 1), GameServer.Server.MiscItemCount(account, 300001));
                    // The pub's point shows only when the count reaches the three asked for:
                    // absent at 2, present at 4.
                    Assert.AreEqual(i == 1, game.Find("MenuItem_Pub/NewEventPoint") != null, i == 0 ? "2 of 3 Timber: not met" : "4 of 3 Timber: the pub's point shows");
                }
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void AnAdventQuestIsTakenThenCompletedWithTheItemsItAsks()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUser(s, game);
                Assert.That(game.Labels(), Has.Member("Title: AdventPrepareLabel: Advent preparations"));
                Assert.IsTrue(game.Tap("AdventPrepare"));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "MainTitleLabel: Corin's Requests", "EpisodeTitleLabel: Episode 1: Supplies for the Inn" }.Select(l => "WinPopUpAdventPrepare(Clone): " + l)));
                Assert.IsTrue(game.Tap("StartButton"));
                // Starting the episode sets the current advent quest index to 1 on the server.
                Assert.AreEqual(1, account.Info.AdventQuestInfo.CurrentQuest.CurrentQuestIndex);
                Assert.IsTrue(game.Tap("RewardButton"));
                // Handing in without the items is refused with a notification, and the episode
                // stays unchanged.
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You do not have the materials yet."));

                // The guests left two event items in the tavern; the next start finds them in the inventory.
                s.Server.GiveItem(account, 1000003, 2);
                // A second IsolatedGame built from the first plays the next start. Its opening tap
                // and wait are unasserted, and they come before AdventPrepare is tapped.
                using (var again = new IsolatedGame(game))
                {
                    again.Tap("TouchTheScreenTexture");
                    again.Wait(300);
                    Assert.IsTrue(again.Tap("AdventPrepare"));
                    Assert.IsTrue(again.Tap("RewardButton"));
                    Assert.That(again.Labels(), Has.Member("WinPopUpAdventPrepare(Clone): EpisodeTitleLabel: Episode 2: More Supplies"));
                    Assert.AreEqual(new[] { 1 }, account.Info.AdventQuestInfo.ClearedQuests);
                    // Handing in uses up both items 1000003, leaving 0, and the account then holds
                    // three items 1000004.
                    Assert.AreEqual((0, 3), (GameServer.Server.MiscItemCount(account, 1000003), GameServer.Server.MiscItemCount(account, 1000004)));
                    Assert.AreEqual(1f, again.TimeScale, "no exception on the way");
                }
            }
        }
    }
}
