using System.Collections.Generic;
using System.Linq;
using GameServer;
using Inn.Base.Common.Constant;
using Inn.Client.Network.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;
using static Program.Tests.ServerCalls;

namespace Program.Tests
{
    /// <summary>A new user's start up to the main UI, the day's attendance calendar closed.</summary>
    internal static class NewUser
    {
        /// <summary>
        /// Signs up a guest named Innkeeper and returns that server account. The account is found
        /// by name, so accounts created before this call do not break the lookup; Single still
        /// throws if two accounts have this name.
        /// </summary>
        public static ServerAccount Start(IsolatedGame game, ServerStandIn s)
        {
            game.Tap("TouchTheScreenTexture");
            game.Tap("GuestButton");
            game.Tap("OKButton");
            game.Type("NameInput", "Innkeeper");
            bool closed = false;
            // Tries CloseButton at most five times and waits after each failed try. The variable
            // closed holds the last Tap result, and once i reaches 5 the i < 5 test
            // short-circuits, so no sixth tap is made. Five failures leave closed false and the
            // assert below fails.
            for (int i = 0; i < 5 && !(closed = game.Tap("CloseButton")); ++i)
                game.Wait();
            Assert.IsTrue(closed, "the attendance calendar over the main UI");
            return s.Server.Accounts.Values.Single(a => a.Info.name == "Innkeeper");
        }
    }

    /// <summary>Attendance, the mailbox and friends from the main UI: its inn menu's mail button and the lobby's menu item.</summary>
    [TestFixture]
    public class FriendMailAttendTest
    {
        [Test]
        public void TheDaysAttendanceRewardComesByMailAndTakingItAddsItsGold()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Same sign-up as NewUser.Start, written out here so that the attendance calendar
                // can be checked before it is closed.
                game.Tap("TouchTheScreenTexture");
                game.Tap("GuestButton");
                game.Tap("OKButton");
                game.Type("NameInput", "Innkeeper");
                game.Wait();
                // Day 1's reward shows as 1,000 with a group separator, while the mail text below
                // writes the same amount as 1000.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinAttendCalendar(Clone): DayLabel: 1", "WinAttendCalendar(Clone): RewardLabel: 1,000" }));
                game.Tap("CloseButton");
                // Single holds because this test creates no other account.
                ServerAccount account = s.Server.Accounts.Values.Single();

                Assert.IsTrue(game.Tap("MailButton"));
                Assert.That(game.Labels(), Has.Member("WinMailBox(Clone): MessageText: Attendance reward: 1000 Gold"));
                // Taking the only mail pays its gold: the account ends with InitialGoldAmount +
                // 1000 and holds no mail on the server.
                game.Tap("MailItem(Clone)/ActionButton");
                Assert.That(game.Labels(), Has.Member("WinAmountOfGoodsGainedforMailBox(Clone): RewardValueLabel: 1,000"));
                Assert.AreEqual(SharedConstants.InitialGoldAmount + 1000, account.Info.gold);
                Assert.IsEmpty(account.Mails);

                // Confirming closes the gained-goods window and goes back to the mailbox, which no
                // longer lists the taken mail.
                game.Tap("ConfirmButton");
                Assert.That(game.Labels(), Has.Member("WinMailBox(Clone): TitleLabel: Mailbox"));
                Assert.That(game.Labels(), Has.No.Member("WinMailBox(Clone): MessageText: Attendance reward: 1000 Gold"));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void ASecondStartTheSameDayChecksNothingIn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUser.Start(game, s);
                // A second IsolatedGame built from the first plays the same player's next start on
                // the same day, against the same server.
                using (var next = new IsolatedGame(game))
                {
                    next.Tap("TouchTheScreenTexture");
                    // Up to five tries at the mail button, with a Wait after each failure. Nothing
                    // is asserted here; if the button never responds, the label checks below fail
                    // instead.
                    for (int i = 0; i < 5 && !next.Tap("MailButton"); ++i)
                        next.Wait();
                    // Exactly one mail text is expected: the first start's attendance mail, still
                    // untaken. This start adds no second one.
                    Assert.That(next.Labels().Count(l => l.StartsWith("WinMailBox(Clone): MessageText: ")), Is.EqualTo(1), "the first day's mail only");
                    Assert.That(next.Labels(), Has.No.Member("WinAttendCalendar(Clone): DayLabel: 1"));
                    // The server's attendance record still holds a single reward after the second
                    // start.
                    Assert.AreEqual(1, account.Attend.RewardList.Count);
                    Assert.AreEqual(1f, next.TimeScale, "no exception on the way");
                }
            }
        }

        [Test]
        public void TakeAllTakesTheGiftsAndLeavesTheItemToBeTakenOnItsOwn()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // NewUser.Start closes the calendar without taking day 1's gold mail, so after the
                // two sends below the mailbox holds three mails.
                ServerAccount account = NewUser.Start(game, s);
                // A friendship-point mail with a sender name that pays 10 points. The dictionary
                // supplies the count used in its message text.
                s.Server.SendMail(account, GameServer.Server.FriendShipPointMail, "Bob", MailActionTypes.IssueMoney,
                    new IssueMoneyResult { MoneyType = MoneyTypes.FriendshipPoint, Count = 10 }, new Dictionary<string, string> { { "count", "10" } });
                // An item mail: its type is the attendance reward type with the item suffix, it
                // has no sender, and it gives 3 of misc item 1000004.
                s.Server.SendMail(account, GameServer.Server.AttendRewardMail + GameServer.Server.ItemMailSuffix, null, MailActionTypes.IssueMiscItemAction,
                    new IssueMiscItemResult { BaseItemIndex = 1000004, Count = 3 }, new Dictionary<string, string> { { "baseitemindex", "1000004" }, { "count", "3" } });

                game.Tap("MailButton");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinMailBox(Clone): MessageText: Bob sent you 10 friendship points.",
                    "WinMailBox(Clone): MessageText: An attendance reward to take." }));
                // Take all pays the gold mail and the points mail, so 1,000 and 10 both show. The
                // account then has InitialGoldAmount + 1000 gold and 10 friendship points,
                // compared as one tuple.
                game.Tap("ReceiveAllButton");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinAmountOfGoodsGainedforMailBox(Clone): RewardValueLabel: 1,000",
                    "WinAmountOfGoodsGainedforMailBox(Clone): RewardValueLabel: 10" }));
                Assert.AreEqual((SharedConstants.InitialGoldAmount + 1000, 10), (account.Info.gold, account.Info.friendshippoint));
                game.Tap("ConfirmButton");

                // The item's mail is of the item mailbox: take all left it; it is taken on its own.
                Assert.That(game.Labels().Count(l => l.StartsWith("WinMailBox(Clone): MessageText: ")), Is.EqualTo(1));
                game.Tap("MailItem(Clone)/ActionButton");
                Assert.That(game.Labels(), Has.Member("WinPopUpGetHeroItemMailBox(Clone): SubTitleLabel: You took an item from the mail."));
                // The item mail raises that misc item's count to 3 and leaves the account with no
                // mail.
                Assert.AreEqual(3, GameServer.Server.MiscItemCount(account, 1000004));
                Assert.IsEmpty(account.Mails);

                game.Tap("ConfirmButton");
                game.Tap("ReceiveAllButton");
                // With nothing left to take, take all answers with a notification instead of a
                // reward window.
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: There is no mail to take."));
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        // The lobby's menu item (the inn's lobby floor) opens the friends window.
        private static void OpenFriends(IsolatedGame game)
        {
            // Opens the inn's menu category first; asserting the lobby item's tap makes a missing
            // menu item fail here.
            game.Tap("MenuCategory_Inn");
            Assert.IsTrue(game.Tap("MenuItem_Lobby"));
        }

        [Test]
        public void AFriendIsAcceptedSentPointsAndDeletedAndARecommendedUserAsked()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // This user signs in before the player's account exists and is later listed in the
                // recommended tab.
                long carol = SignIn(s, "Carol").userId;
                ServerAccount account = NewUser.Start(game, s);
                long bob = SignIn(s, "Bob").userId;
                Assert.IsTrue(Do(s, done => s.Network.Friend.SendFriendRequest(account.Info.userId, done, f => Inn.Client.Network.RawClients.FailoverActions.NONE)));

                OpenFriends(game);
                // Before any friend is accepted, the count reads 0 of 20 and the empty-list text
                // shows.
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinFriend(Clone): FriendCountValueLabel: Friends 0/20", "WinFriend(Clone): EmptyLabel: You have no friends yet." }));
                // Tab 2 lists pending requests. Accepting one makes the requester's id the
                // account's only friend id.
                game.Tap("TabList/2");
                Assert.That(game.Labels(), Has.Member("WinFriend(Clone): UserNameLabel: Bob"));
                game.Tap("PrepareAcceptItem(Clone)/Contents/AcceptButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You are friends now."));
                game.Tap("OKButton");
                CollectionAssert.AreEqual(new[] { bob }, account.FriendUserIDs);

                game.Tap("TabList/0");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinFriend(Clone): FriendCountValueLabel: Friends 1/20", "WinFriend(Clone): UserNameLabel: Bob" }));
                // Sending points shows 10 sent and 5 gained. The player's friendship points become
                // SenderFriendShipPointCount, and the friend's account receives exactly one mail,
                // of type FriendShipPointMail.
                game.Tap("FriendItem(Clone)/SendFriendPointButton");
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinAmountOfFriendshipPoints(Clone): SentPointLabel: 10",
                    "WinAmountOfFriendshipPoints(Clone): ObtainedPointLabel: 5" }));
                game.Tap("ConfirmButton");
                Assert.AreEqual(SharedConstants.SenderFriendShipPointCount, account.Info.friendshippoint);
                Assert.AreEqual(GameServer.Server.FriendShipPointMail, s.Server.Accounts.Values.Single(a => a.Info.userId == bob).Mails.Single().View.MailType);

                // Tab 1 lists recommended users. A confirmed request ends as a single mail to that
                // user, and its Content is the player's user id.
                game.Tap("TabList/1");
                Assert.That(game.Labels(), Has.Member("WinFriend(Clone): UserNameLabel: Carol"));
                game.Tap("RequestItem(Clone)/RequestButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Send a friend request to Carol?"));
                game.Tap("OKButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The friend request was sent."));
                game.Tap("OKButton");
                Assert.AreEqual(account.Info.userId, (long)s.Server.Accounts.Values.Single(a => a.Info.userId == carol).Mails.Single().Content);

                game.Tap("TabList/0");
                // Removing a friend asks for confirmation and names the limit of 10 removals a
                // day. After OK, FriendUserIDs is empty.
                game.Tap("FriendItem(Clone)/DeleteButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Remove Bob from your friends? You can remove 10 friends a day."));
                game.Tap("OKButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The friend was removed."));
                Assert.IsEmpty(account.FriendUserIDs);
                Assert.AreEqual(1f, game.TimeScale, "no exception on the way");
            }
        }

        [Test]
        public void ARequestToASearchedUserReloadsTheRecommendedListOnceAfterTheTabIsReopened()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                // Only the player and one other user exist. Tab 1 searches for the other user by
                // name.
                NewUser.Start(game, s);
                SignIn(s, "Bob");
                OpenFriends(game);
                game.Tap("TabList/1");
                game.Type("FindFriendValueLabel", "Bob");
                game.Tap("SearchButton");
                // Coming back to the tab hides the result; the name is looked up again.
                game.Tap("TabList/0");
                // After the tab switch, the search is typed and run again before the request
                // button can be tapped.
                game.Tap("TabList/1");
                game.Type("FindFriendValueLabel", "Bob");
                game.Tap("SearchButton");

                Assert.IsTrue(game.Tap("SearchingFriendInfo/RequestButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleConfirm(Clone): MessageLabel: Send a friend request to Bob?"));
                // LogOf returns the log written while the OK tap runs, so the count below covers
                // only what that tap caused.
                string log = LobbyTest.LogOf(() => game.Tap("OKButton"));
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: The friend request was sent."));
                // Splitting on the request line gives one more piece than there are matches: one
                // request gives two pieces, so Length - 1 is 1.
                Assert.AreEqual(1, log.Split("POST /friend/getrecommendfriendlist ").Length - 1, "the recommended list asked for once");
            }
        }

        [Test]
        public void RequestsAreDeclinedAndLookingUpOneselfOrAnUnknownNameIsRefused()
        {
            using (var s = new ServerStandIn())
            using (var game = new IsolatedGame())
            {
                ServerAccount account = NewUser.Start(game, s);
                // After the loop, dave holds the AccountInfo of the last user signed in, the third
                // one, for the removal below.
                AccountInfo dave = null;
                foreach (string name in new[] { "Bob", "Carol", "Dave" })
                {
                    dave = SignIn(s, name);
                    // Each user sends a request to the player right after signing in, so the
                    // player holds three request mails.
                    Assert.IsTrue(Do(s, done => s.Network.Friend.SendFriendRequest(account.Info.userId, done, f => Inn.Client.Network.RawClients.FailoverActions.NONE)));
                }
                // Dave's account is gone: his request is deleted once, the list then shows the others
                s.Server.Accounts.Remove(s.Server.Accounts.Single(a => a.Value.Info == dave).Key);

                OpenFriends(game);
                // Opening tab 2 is logged. Exactly one /mailbox/delete is expected, for the
                // removed account's request; the other two stay as FriendRequest mails and their
                // senders are listed.
                string log = LobbyTest.LogOf(() => game.Tap("TabList/2"));
                Assert.AreEqual(1, log.Split("POST /mailbox/delete ").Length - 1, "Dave's request deleted once");
                Assert.AreEqual(2, account.Mails.Count(m => m.Action == MailActionTypes.FriendRequest));
                Assert.That(game.Labels(), Is.SupersetOf(new[] { "WinFriend(Clone): UserNameLabel: Bob", "WinFriend(Clone): UserNameLabel: Carol" }));
                // Declining all removes every FriendRequest mail from the account on the server.
                game.Tap("DeleteAllRequestsButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: All friend requests were declined."));
                Assert.IsFalse(account.Mails.Any(m => m.Action == MailActionTypes.FriendRequest));
                game.Tap("OKButton");

                game.Tap("TabList/1");
                // Searching for the player's own name is refused with a notification; the OK tap
                // closes it before the next search.
                game.Type("FindFriendValueLabel", "Innkeeper");
                game.Tap("SearchButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: You cannot look yourself up."));
                game.Tap("OKButton");
                // A name that no account has gives a different notification.
                game.Type("FindFriendValueLabel", "Nobody");
                game.Tap("SearchButton");
                Assert.That(game.Labels(), Has.Member("WinSimpleNotification(Clone): MessageLabel: No user of that name was found."));
            }
        }
    }
}
