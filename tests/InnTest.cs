using System;
using System.Linq;
using gartaVel.Engine.Time;
using GameServer;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>The inn from the main UI: inn management and floor reinforce, the pub, the mercenary broker, the game room.</summary>
    [TestFixture]
    public class InnTest
    {
        // The player whose guest account the server already keeps, with what the test gives it (the heroes that a new inn
        // hires or buys come by other paths), up to the main UI with the attendance calendar closed.
        private static ServerAccount StartWith(ServerStandIn s, IsolatedGame game, Action<ServerAccount> give)
        {
            string token = "local:" + UnityEngine.SystemInfo.deviceUniqueIdentifier;    // the guest's, for this start's folder
            Assert.IsTrue(ServerCalls.Do(s, done => s.Network.Account.Create("Innkeeper", token, PlatformTypes.Test, LanguageType.English,
                done, f => { s.LastFailure = f; return FailoverActions.NONE; })));
            // Single() requires that the create above left exactly one account on the server; it
            // throws if there are none or several.
            ServerAccount account = s.Server.Accounts.Values.Single();
            // give runs before any tap, so whatever it adds is already on the server account when
            // the guest login below reaches it.
            give(account);
            // These three taps are not asserted. The close button's assert below is the first
            // check that the login actually reached the main UI.
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OKButton");
            Assert.IsTrue(game.Tap("CloseButton"), "the attendance calendar over the main UI");
            return account;
        }

        // Two workers whose build mastery (10 each) is the office's next class's.
        private static void Workers(ServerStandIn s, ServerAccount account)
        {
            // Each worker alone is too weak: the refusal test picks only the hero at index 1 (10
            // points) and is refused, while the pair (20 points) is accepted.
            s.Server.HireHero(account, "Knight_01").BuildPoint = 10;
            s.Server.HireHero(account, "Archer_01").BuildPoint = 10;
        }

        private static void OpenReinforceTab(IsolatedGame game)
        {
            // Only the menu item and the tab are asserted. The tab path takes index 2 of the
            // window's tab list.
            game.Tap("MenuCategory_Inn");
            Assert.IsTrue(game.Tap("MenuItem_Library"));
            Assert.IsTrue(game.Tap("TabList/2"));
        }

        // The floor's start button, then the first candidates of the hero list, then the reinforce button.
        private static void BeginWith(IsolatedGame game, params int[] candidates)
        {
            // Icon paths index the hero list's row from 0, so BeginWith(game, 0, 1) chooses both
            // workers. The reinforce tap is left unchecked, because a refusal still taps the
            // button and shows its notification.
            Assert.IsTrue(game.Tap("StartButton"));
            foreach (int i in candidates)
                Assert.IsTrue(game.Tap("AREA/item(Clone)/Icons/" + i + "/StandardIcon(Clone)"));
            game.Tap("ReinforceButton");
        }

        private static void AssertNoError(ServerStandIn s, IsolatedGame game)
        {
            // TimeScale is 0 once an exception has frozen the game, so 1 shows that no exception
            // occurred and that nothing sped up the clock.
            Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            Assert.IsEmpty(s.Server.ErrorLog, "no error reported");
        }

        [Test]
        public void TheOfficeIsReinforcedAndFinishedAtOnceForGems()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartWith(s, game, a =>
                {
                    Workers(s, a);
                    s.Server.GiveItem(a, 300001, 2);
                });
                OpenReinforceTab(game);
                // SupersetOf only requires that these labels are among the visible ones, so other
                // labels on screen don't fail the test.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinInnManagement(Clone): EnabledReinforceUINameLabel: Lv.1 Office",
                    "WinInnManagement(Clone): DisabledReinforceUINameLabel: Lv.1 Pub" }), "each floor once; the pub waits for the office");
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): ReinforceDesc: Next: floors up to Lv.2"), "the office's next class's effect");

                BeginWith(game, 0, 1);
                // The status dictionary is keyed by the level's instance ID, so one started
                // reinforce makes exactly one entry.
                Assert.AreEqual(1, account.Info.FloorReinforceStatus.Count);
                // The office's next class costs 1000 gold, taken as soon as the reinforce starts.
                Assert.AreEqual(Inn.Base.Common.Constant.SharedConstants.InitialGoldAmount - 1000, account.Info.gold);
                // The office's class takes 600 seconds. The pattern accepts 00:10:00 or 00:09:5x,
                // since a few seconds may pass before the labels are read.
                Assert.That(game.Labels(), Has.Some.Matches("WinInnManagement\\(Clone\\): ProgressLabel: 00:(09:5|10:00)"));

                game.Tap("ImmediatelyCompleteButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Finish it now?"));
                // The cash is read before confirming, so the Less below proves that the gem
                // confirmation actually spent gems.
                long gems = account.Info.cash;
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinPopUpFloorReinforceResult(Clone): LevelResultLabel: The Office is now Lv.2."));
                Assert.AreEqual(2, account.Info.LevelInventory.Values.Single(l => l.SpecName == "InnOwnerRoom_01").Level);
                Assert.Less(account.Info.cash, gems);
                // Finishing the reinforce removes its status entry rather than keeping a finished
                // one.
                Assert.IsEmpty(account.Info.FloorReinforceStatus);
                AssertNoError(s, game);
            }
        }
        [Test]
        public void AReinforceIsRefusedWithTooLittleMasteryAndCancelledButNotTheOfficesFirst()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartWith(s, game, a =>
                {
                    Workers(s, a);
                    s.Server.GiveItem(a, 300001, 2);
                });
                OpenReinforceTab(game);
                // With only worker 1, at 10 mastery, the start is refused and no gold or status
                // changes are expected.
                BeginWith(game, 1);
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The workers' build mastery is too low."));
                game.Tap("OKButton");
                // Adding worker 0 makes the pair reach enough mastery. The cancel message that
                // follows shows that the reinforce got underway.
                game.Tap("AREA/item(Clone)/Icons/0/StandardIcon(Clone)");
                game.Tap("ReinforceButton");

                game.Tap("CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The office's first reinforce cannot be cancelled."));
                game.Tap("OKButton");
                // Finishing takes two confirms: the first for the gem confirmation, the second for
                // the result popup.
                game.Tap("ImmediatelyCompleteButton");
                game.Tap("ConfirmButton");
                game.Tap("ConfirmButton");

                // The game room's next class, open now that the office has its second.
                BeginWith(game, 0);
                // The gold is read after the game room's cost is paid, so equality after the
                // cancel shows that nothing was returned, as the message says.
                long gold = account.Info.gold;
                Assert.AreEqual(1, account.Info.FloorReinforceStatus.Count);
                game.Tap("CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Cancel the reinforce? What was paid is not returned."));
                game.Tap("OKButton");
                Assert.IsEmpty(account.Info.FloorReinforceStatus);
                Assert.AreEqual(gold, account.Info.gold);
                // After the cancel, the game room's floor is offered again at Lv.1.
                Assert.That(game.Labels(), Has.Member("WinInnManagement(Clone): EnabledReinforceUINameLabel: Lv.1 Casino"));
                AssertNoError(s, game);
            }
        }

        // Taps the boost button over a worker once it shows (a worker's turn comes every two seconds, one time in ten).
        private static void TapBoostButton(IsolatedGame game)
        {
            // This polls up to 100 times, 60 frames apart (6000 frames in all), before failing.
            // Tap returns false while the button isn't shown.
            for (int i = 0; i < 100; i++)
            {
                if (game.Tap("ButtonIndicator_BoostFloorReinforce(Clone)"))
                    return;
                game.Wait(60);
            }
            Assert.Fail("no boost button over the workers");
        }

        [Test]
        public void TheWorkersGoToWorkAndTheBoostButtonOverOneTakesThirtySecondsOff()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartWith(s, game, a =>
                {
                    Workers(s, a);
                    s.Server.GiveItem(a, 300001, 2);
                });
                OpenReinforceTab(game);
                BeginWith(game, 0, 1);
                // Closing the management window shows the office's gauge over the main UI, where
                // the boost button appears.
                game.Tap("CloseButton");
                Assert.That(game.Labels(), Has.Some.Matches("Title: ProgressLabel: 00:(09:5|10:00)"), "the office's gauge");

                TapBoostButton(game);
                var status = account.Info.FloorReinforceStatus.Values.Single();
                // A boost cuts 30 seconds from the 600-second span, so the status should span 570
                // seconds, within one second.
                Assert.AreEqual(570, (status.EndTime - status.BeginTime).TotalSeconds, 1);
                // About 600 − 30 seconds minus the wait for the button remain, so the gauge reads
                // from 00:09:0x to 00:09:2x as long as that wait stayed under about 30 seconds.
                Assert.That(game.Labels(), Has.Some.Matches("Title: ProgressLabel: 00:09:[0-2]"));
                AssertNoError(s, game);
            }
        }

        [Test]
        public void AReinforceUnderwayAtLoginSetsItsWorkersToWork()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                StartWith(s, game, a =>
                {
                    Workers(s, a);
                    // The seeded reinforce targets the office's level, found by its spec name. The
                    // status is keyed by the level's instance ID, just as the server's own entries
                    // are.
                    LevelInfo office = a.Info.LevelInventory.Values.Single(l => l.SpecName == "InnOwnerRoom_01");
                    // The status ends 300 seconds after now, half of a 600-second class. Its
                    // worker list holds all of the account's heroes, which here are only the two
                    // workers.
                    a.Info.FloorReinforceStatus[office.InstanceID] = new FloorReinforceStatusInfo
                    {
                        SpecIndex = 2, LevelID = office.InstanceID, BeginTime = UTCDateTime.Now, EndTime = UTCDateTime.Now.AddSeconds(300),
                        HeroIdList = a.Info.HeroInventory.Values.Select(h => h.InstanceID).ToList(), TotalSecondsInSpec = 600,
                    };
                });
                // 300 seconds are left at login, so the gauge reads 00:05:00 or 00:04:xx once a
                // few seconds have passed.
                Assert.That(game.Labels(), Has.Some.Matches("Title: ProgressLabel: 00:0[45]:"), "the office's gauge");
                // The boost button shows only over workers at work, so finding it proves that the
                // login set the seeded workers to work.
                TapBoostButton(game);
                AssertNoError(s, game);
            }
        }

        [Test]
        public void TheGameRoomIsAFloorButItsMenuItemIsNotOpenYet()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // No seed data is needed; the empty action keeps the account as created.
                StartWith(s, game, a => { });
                game.Tap("MenuCategory_Inn");
                Assert.IsTrue(game.Tap("MenuItem_GameRoom"), "the item of the inn's game room floor");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Coming soon."));
                AssertNoError(s, game);
            }
        }

        // The pub's list: the carpenter's collecting request alone (the unique one is cleared), with its timber at hand.
        private static ServerAccount StartAtThePub(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = StartWith(s, game, a =>
            {
                // Three of the item match the request's "3/3" count, so it can be completed at
                // once.
                s.Server.GiveItem(a, 300001, 3);
                // The number added is taken as it stands. With it in the cleared list, the
                // carpenter's chain is the only request the pub shows.
                a.Info.PubRequestInfo.ClearedUniqueRequests.Add(201);
            });
            game.Tap("MenuCategory_Inn");
            Assert.IsTrue(game.Tap("MenuItem_Pub"));
            return account;
        }

        [Test]
        public void ThePubListsItsRequestsAndOneIsTakenAndCompletedForItsRewards()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtThePub(s, game);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinPub(Clone): CommissionTitle: [Chain] Timber for the Roof 1/2",
                    "WinPub(Clone): ClientName: The carpenter", "WinPub(Clone): CommissionClearCondition: To do: Timber 3/3" }));
                long gold = account.Info.gold;

                // Taking a request moves it into the purchased list, one entry per request taken.
                Assert.IsTrue(game.Tap("AREA/item(Clone)/ReceiveButton"));
                Assert.AreEqual(1, account.Info.PubRequestInfo.PurchasedCommissionList.Count);
                Assert.IsTrue(game.Tap("AREA/item(Clone)/CompleteButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpPubCommissionResult(Clone): GoldValue: 350"), "300 and the pub's 50");
                Assert.AreEqual(gold + 350, account.Info.gold);
                // Completing the request takes all three items given, leaving no stack of that
                // item at all.
                Assert.IsFalse(account.Info.MiscItemInventory.Values.Any(i => i.BaseItemIndex == 300001), "the timber is taken");

                game.Tap("ConfirmButton");
                // The completed request is replaced in the list by the chain's next step.
                Assert.That(game.Labels(), Has.Member("WinPub(Clone): CommissionTitle: [Chain] Raise the Roof 2/2"), "the chain's next request");
                AssertNoError(s, game);
            }
        }

        [Test]
        public void APubRequestIsGivenUpAndTheListRenewedForGemsOnceUntilTheNextFreeList()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtThePub(s, game);
                game.Tap("AREA/item(Clone)/ReceiveButton");
                // The request is taken first, because only a taken request has a cancel button to
                // give it up.
                game.Tap("AREA/item(Clone)/CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Give up the request?"));
                game.Tap("OKButton");
                Assert.IsEmpty(account.Info.PubRequestInfo.PurchasedCommissionList);
                Assert.AreEqual(1, account.Info.PubRequestInfo.CanceledCommissionList.Count);

                long gems = account.Info.cash;
                game.Tap("RefreshButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Get new requests?"));
                game.Tap("ConfirmButton");
                // A renewal costs 60 gems and clears the list of given-up requests.
                Assert.AreEqual(gems - 60, account.Info.cash);
                Assert.IsEmpty(account.Info.PubRequestInfo.CanceledCommissionList, "a new list");

                // A second renewal before the next free list is refused and charges nothing, so
                // the cash still sits 60 below its starting value.
                game.Tap("RefreshButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The requests can be renewed once until the next free list."));
                Assert.AreEqual(gems - 60, account.Info.cash);
                AssertNoError(s, game);
            }
        }
        // The broker's window through the hero management window's button, with five heroes (two of the first grade: the
        // hero list's one row) and room for them in the hero inventory.
        private static ServerAccount StartAtTheBroker(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = StartWith(s, game, a =>
            {
                // Of five heroes, the trade can send at most one, because four must stay in the
                // inn.
                foreach (string hero in new[] { "Knight_01", "Knight_01", "Knight_01", "Archer_01", "Archer_01" })
                    s.Server.HireHero(a, hero);
                // The hero inventory gets room for 20 heroes, so the five seeded heroes fit.
                a.Info.invenSizeHero = 20;
            });
            Assert.IsTrue(game.Tap("MenuCategory_Management"));
            Assert.IsTrue(game.Tap("HeroReturnButton"));
            return account;
        }

        [Test]
        public void TheBrokerListsItsOffersAndTakesAHeroForTheAlwaysWantedOffer()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtTheBroker(s, game);
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinMercenaryBroker(Clone): TitleLabel: Any hero",
                    "WinMercenaryBroker(Clone): TitleLabel: A learned magician", "WinMercenaryBroker(Clone): TitleLabel: A sharp-eyed lady" }),
                    "the offer always wanted and the day's two");
                long gold = account.Info.gold;

                // The always-wanted offer takes any hero, so the first icon in the list qualifies.
                Assert.IsTrue(game.Tap("OrdinaryRequest/VolunteerButton"));
                Assert.IsTrue(game.Tap("AREA/item(Clone)/Icons/0/StandardIcon(Clone)"));
                Assert.That(game.Labels(), Has.Member("WinMercenaryTrade(Clone): HonorPointLabel: 100"));
                game.Tap("SendButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Send the heroes away for good?"));
                game.Tap("OKButton");
                // One hero leaves: five become four, and the trade pays 500 gold and 100 honor
                // points into mileage.
                Assert.AreEqual(4, account.Info.HeroInventory.Count);
                Assert.AreEqual(gold + 500, account.Info.gold);
                Assert.AreEqual(100, account.Info.mileage);
                // The trade's event: the broker summons the gate, the hero runs to it and goes, then the result shows.
                DungeonTest.WaitForLabel(game, "WinMercenaryTradeResult(Clone): HonorPointLabel: 100");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinMercenaryTradeResult(Clone): HonorPointLabel: 100",
                    "WinMercenaryTradeResult(Clone): CountLabelBottom: 500" }));
                Assert.IsFalse(game.Labels().Any(l => l.StartsWith("WinMercenaryTrade(Clone)")), "the trade window closed");
                Assert.IsNotNull(game.Find("ButtonIndicator_MercenaryTrade(Clone)"), "the broker sits again with its button");
                Assert.IsTrue(game.Tap("ConfirmButton"));
                Assert.IsTrue(game.Tap("OrdinaryRequest/VolunteerButton"));
                // Reopening the trade window lists the four heroes left.
                Assert.That(game.Labels(), Has.Member("WinMercenaryTrade(Clone): InvenSize: 4"));
                AssertNoError(s, game);
            }
        }

        [Test]
        public void TheBrokersOffersAreRenewedForGemsAndATradeNeedsAHeroAndKeepsFour()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = StartAtTheBroker(s, game);
                long gems = account.Info.cash;
                game.Tap("RefreshButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Get new offers?"));
                game.Tap("ConfirmButton");
                // Renewing the broker's offers costs 60 gems and leaves two trade offers, the
                // day's two.
                Assert.AreEqual(gems - 60, account.Info.cash);
                Assert.AreEqual(2, account.Info.MercenaryBroker.TradeIds.Count);

                game.Tap("OrdinaryRequest/VolunteerButton");
                // Sending with no hero chosen is refused before any check on how many would stay.
                game.Tap("SendButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: Choose the heroes of the party first."));
                game.Tap("OKButton");

                game.Tap("AREA/item(Clone)/Icons/0/StandardIcon(Clone)");
                // Choosing two of five would leave three, below the four that must stay, so the
                // trade is refused and the inventory keeps all five.
                game.Tap("AREA/item(Clone)/Icons/1/StandardIcon(Clone)");
                game.Tap("SendButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: At least four heroes must stay in the inn."));
                game.Tap("OKButton");
                Assert.AreEqual(5, account.Info.HeroInventory.Count);
                AssertNoError(s, game);
            }
        }
    }
}
