using System;
using System.Linq;
using GameServer;
using Inn.Client.Network.RawClients;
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
            ServerAccount account = s.Server.Accounts.Values.Single();
            give(account);
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OkButton");
            Assert.IsTrue(game.Tap("CloseButton"), "the attendance calendar over the main UI");
            return account;
        }

        // Two workers whose build mastery (10 each) is the office's next class's.
        private static void Workers(ServerStandIn s, ServerAccount account)
        {
            s.Server.HireHero(account, "Knight_01").BuildPoint = 10;
            s.Server.HireHero(account, "Archer_01").BuildPoint = 10;
        }

        private static void OpenReinforceTab(IsolatedGame game)
        {
            game.Tap("MenuCategory_Inn");
            Assert.IsTrue(game.Tap("MenuItem_Library"));
            Assert.IsTrue(game.Tap("TabList/2"));
        }

        // The floor's start button, then the first candidates of the hero list, then the reinforce button.
        private static void BeginWith(IsolatedGame game, params int[] candidates)
        {
            Assert.IsTrue(game.Tap("StartButton"));
            foreach (int i in candidates)
                Assert.IsTrue(game.Tap("AREA/item(Clone)/Icons/" + i + "/StandardIcon(Clone)"));
            game.Tap("ReinforceButton");
        }

        private static void AssertNoError(ServerStandIn s, IsolatedGame game)
        {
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
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinInnManagement(Clone): EnabledReinforceUINameLabel: Lv.1 Office",
                    "WinInnManagement(Clone): DisabledReinforceUINameLabel: Lv.1 Pub" }), "each floor once; the pub waits for the office");

                BeginWith(game, 0, 1);
                Assert.AreEqual(1, account.Info.FloorReinforceStatus.Count);
                Assert.AreEqual(Inn.Base.Common.Constant.SharedConstants.InitialGoldAmount - 1000, account.Info.gold);
                Assert.That(game.Labels(), Has.Some.Matches("WinInnManagement\\(Clone\\): ProgressLabel: 00:(09:5|10:00)"));

                game.Tap("ImmediatelyCompleteButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Finish the work at once?"));
                long gems = account.Info.cash;
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinPopUpFloorReinforceResult(Clone): LevelResultLabel: The Office is now Lv.2."));
                Assert.AreEqual(2, account.Info.LevelInventory.Values.Single(l => l.SpecName == "InnOwnerRoom_01").Level);
                Assert.Less(account.Info.cash, gems);
                Assert.IsEmpty(account.Info.FloorReinforceStatus);
                AssertNoError(s, game);
            }
        }
        // The pub's list: the carpenter's collecting request alone (the unique one is cleared), with its timber at hand.
        private static ServerAccount StartAtThePub(ServerStandIn s, IsolatedGame game)
        {
            ServerAccount account = StartWith(s, game, a =>
            {
                s.Server.GiveItem(a, 300001, 3);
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

                Assert.IsTrue(game.Tap("AREA/item(Clone)/ReceiveButton"));
                Assert.AreEqual(1, account.Info.PubRequestInfo.PurchasedCommissionList.Count);
                Assert.IsTrue(game.Tap("AREA/item(Clone)/CompleteButton"));
                Assert.That(game.Labels(), Has.Member("WinPopUpPubCommissionResult(Clone): GoldValue: 350"), "300 and the pub's 50");
                Assert.AreEqual(gold + 350, account.Info.gold);
                Assert.IsFalse(account.Info.MiscItemInventory.Values.Any(i => i.BaseItemIndex == 300001), "the timber is taken");

                game.Tap("ConfirmButton");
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
                game.Tap("AREA/item(Clone)/CancelButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Give up the request?"));
                game.Tap("OkButton");
                Assert.IsEmpty(account.Info.PubRequestInfo.PurchasedCommissionList);
                Assert.AreEqual(1, account.Info.PubRequestInfo.CanceledCommissionList.Count);

                long gems = account.Info.cash;
                game.Tap("RefreshButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirmUseGem(Clone): MessageLabel: Get new requests?"));
                game.Tap("ConfirmButton");
                Assert.AreEqual(gems - 60, account.Info.cash);
                Assert.IsEmpty(account.Info.PubRequestInfo.CanceledCommissionList, "a new list");

                game.Tap("RefreshButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The requests can be renewed once until the next free list."));
                Assert.AreEqual(gems - 60, account.Info.cash);
                AssertNoError(s, game);
            }
        }
    }
}
