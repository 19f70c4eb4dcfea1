using System;
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using GameServer;
using Inn.Base.Common.Constant;
using Inn.Client.Network.Definitions;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using NUnit.Framework;

namespace Program.Tests
{
    /// <summary>Calls through the game's services to the server stand-in, waiting for the answer or the refusal.</summary>
    internal static class MailQuestCalls
    {
        /// <summary>
        /// The failure handler passed to each call: it records the failure, which ends Get's wait,
        /// and asks for no failover.
        /// </summary>
        public static FailoverActions Fail(this ServerStandIn s, ServerFailureType failure)
        {
            s.LastFailure = failure;
            return FailoverActions.NONE;
        }

        /// <summary>
        /// Clearing LastFailure first keeps an earlier call's failure from ending this wait at
        /// once. On a refusal the result stays default(T): null for a class, false for bool.
        /// </summary>
        public static T Get<T>(this ServerStandIn s, Action<CallbackDelegate<T>> call)
        {
            T result = default(T);
            bool done = false;
            s.LastFailure = null;
            call(r => { result = r; done = true; });
            s.RunUntil(() => done || s.LastFailure != null);
            return result;
        }

        /// <summary>Null when done, else the failure it was refused with.</summary>
        public static ServerFailureType? Do(this ServerStandIn s, Action<CallbackDelegate> call)
        {
            // The call's done callback becomes a result of true; a refused call leaves Get's
            // default false, and the recorded failure is returned instead.
            return s.Get<bool>(done => call(() => done(true))) ? null : s.LastFailure;
        }

        /// <summary>New accounts of those names, each signed in in turn (the last stays); their server state.</summary>
        public static ServerAccount[] SignUp(this ServerStandIn s, params string[] names)
        {
            // The name doubles as the platform token, which is what SignIn logs in with.
            foreach (string name in names)
                s.Do(done => s.Network.Account.Create(name, name, PlatformTypes.Test, LanguageType.English, done, s.Fail));
            // ToArray forces the sign-ins in the names' order; the array keeps that order.
            return names.Select(s.SignIn).ToArray();
        }

        public static ServerAccount SignIn(this ServerStandIn s, string name)
        {
            AuthLoginToClient login = s.Get<AuthLoginToClient>(done => s.Network.Auth.Login(name, PlatformTypes.Test, done, s.Fail));
            // Later calls act as this account because its ID is set on the client's network.
            s.Network.SetAccountID(login.AccountID);
            return s.Server.Accounts[login.AccountID];
        }

        public static MailActionResult[] RunMails(this ServerStandIn s, params long[] mailIDs)
        {
            // Null when the server refuses, as after a mail already run or a sender gone.
            return s.Get<MailActionResult[]>(done => s.Network.MailBox.RunAction(mailIDs, done, s.Fail));
        }
    }

    [TestFixture]
    public class FriendMailAttendServerTest
    {
        [Test]
        public void FriendRequestAcceptedByMailThenPointsAndDelete()
        {
            using (var s = new ServerStandIn())
            {
                // SignUp leaves Bob signed in, so Alice signs in again to send the request.
                ServerAccount[] ab = s.SignUp("Alice", "Bob");
                s.SignIn("Alice");
                AccountEnquiryResult[] recommended = s.Get<AccountEnquiryResult[]>(s.Network.Friend.GetRecommendFriendList);
                Assert.AreEqual(new[] { "Bob" }, recommended.Select(r => r.UserName).ToArray());
                Assert.IsNull(s.Do(done => s.Network.Friend.SendFriendRequest(recommended[0].UserID, done, s.Fail)));

                s.SignIn("Bob");
                MailInfoViewOnly request = s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll).Single();
                Assert.AreEqual(("FriendRequest", "Alice"), (request.MailType, request.SenderName));
                // Running the request mail accepts it, which the friend list below shows.
                Assert.AreEqual(MailActionTypes.FriendRequest, s.RunMails(request.ID).Single().ActionType);
                Assert.AreEqual("Alice", s.Get<AccountEnquiryResult[]>(s.Network.Friend.EnquiryAllFriend).Single().UserName);

                // Bob gains 5 friendship points, Alice 10 by mail.
                Assert.IsNull(s.Do(done => s.Network.Friend.SendFriendShipPoint(new[] { ab[0].Info.userId }, done, s.Fail)));
                Assert.AreEqual(SharedConstants.SenderFriendShipPointCount, s.Get<FriendSystemData>(s.Network.Friend.GetFriendSystemData).FriendShipPoint);
                s.SignIn("Alice");
                MailInfoViewOnly points = s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll).Single();
                // Alice's total equals her mail's points alone, so she had none before.
                Assert.AreEqual(SharedConstants.ReceiverFriendShipPointCount, s.RunMails(points.ID).Single().GetResult<IssueMoneyResult>().Count);
                Assert.AreEqual(SharedConstants.ReceiverFriendShipPointCount, s.Get<AccountInfo>(s.Network.Account.Retrieve).friendshippoint);

                Assert.IsNull(s.Do(done => s.Network.Friend.DeleteFriend(new[] { ab[1].Info.userId }, done, s.Fail)));
                Assert.IsEmpty(s.Get<AccountEnquiryResult[]>(s.Network.Friend.EnquiryAllFriend));
                // ab[0] is Alice: deleting Bob used one of her daily deletions.
                Assert.AreEqual(SharedConstants.MaxFriendShipDeleteRemainingCount - 1, ab[0].Friends.FriendDeleteRemainingCount);
            }
        }

        [Test]
        public void FriendRulesRefuseWithTheTypesTheClientChecks()
        {
            using (var s = new ServerStandIn())
            {
                // ba[0] is Bob, ba[1] Alice; Alice stays signed in for the checks below.
                ServerAccount[] ba = s.SignUp("Bob", "Alice");
                long bob = ba[0].Info.userId, alice = ba[1].Info.userId;
                Assert.AreEqual(ServerFailureType.CannotBeFriendYourSelf, s.Do(done => s.Network.Friend.SendFriendRequest(alice, done, s.Fail)));
                // An ID no account has here.
                Assert.AreEqual(ServerFailureType.FindingUserFailed, s.Do(done => s.Network.Friend.SendFriendRequest(99999, done, s.Fail)));
                // A refused enquiry yields null, so only the recorded failure is checked.
                s.Get<AccountEnquiryResult>(done => s.Network.Account.EnquiryAccount("Nobody", done, s.Fail));
                Assert.AreEqual(ServerFailureType.FindingUserFailed, s.LastFailure);
                Assert.AreEqual(ServerFailureType.IsNotFriend, s.Do(done => s.Network.Friend.SendFriendShipPoint(new[] { bob }, done, s.Fail)));
                Assert.AreEqual(ServerFailureType.IsNotFriend, s.Do(done => s.Network.Friend.DeleteFriend(new[] { bob }, done, s.Fail)));
                Assert.IsNull(s.Do(done => s.Network.Friend.SendFriendRequest(bob, done, s.Fail)));
                // A second request while the first is still in Bob's mailbox is refused with
                // ShortageMailBox.
                Assert.AreEqual(ServerFailureType.ShortageMailBox, s.Do(done => s.Network.Friend.SendFriendRequest(bob, done, s.Fail)));

                // Friendship is set on both server records, making the two friends without any
                // request.
                ba[0].FriendUserIDs.Add(alice);
                ba[1].FriendUserIDs.Add(bob);
                Assert.AreEqual(ServerFailureType.AlreadyBeingFriend, s.Do(done => s.Network.Friend.SendFriendRequest(bob, done, s.Fail)));
                Assert.IsNull(s.Do(done => s.Network.Friend.SendFriendShipPoint(new[] { bob }, done, s.Fail)));
                Assert.AreEqual(ServerFailureType.AlreadySendFriendShipPoint, s.Do(done => s.Network.Friend.SendFriendShipPoint(new[] { bob }, done, s.Fail)));
                // Today's timestamp with no deletions left hits the daily limit.
                ba[1].Friends.FriendDeleteTimeStamp = UTCDateTime.Now;
                ba[1].Friends.FriendDeleteRemainingCount = 0;
                Assert.AreEqual(ServerFailureType.DailyFriendDeleteLimitOverflow, s.Do(done => s.Network.Friend.DeleteFriend(new[] { bob }, done, s.Fail)));

                // Alice's account is gone before Bob accepts her request.
                s.SignIn("Bob");
                // Bob's mailbox also holds the points mail sent above, so the request is picked by
                // its mail type.
                long requestID = s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll).Single(m => m.MailType == GameServer.Server.FriendRequestMail).ID;
                s.Server.Accounts.Remove(ba[1].AccountID);
                Assert.IsNull(s.RunMails(requestID));
                Assert.AreEqual(ServerFailureType.FindingUserFailed, s.LastFailure);
            }
        }

        [Test]
        public void AttendanceSendsTheDaysRewardByMailOnce()
        {
            using (var s = new ServerStandIn())
            {
                s.SignUp("Carol");
                Assert.IsFalse(s.Get<AttendInfo>(s.Network.AttendCheck.UpdateAndGet).RewardList.Single().IsReceived);
                Assert.IsNull(s.Do(s.Network.AttendCheck.TrySendRewardMail));
                Assert.IsTrue(s.Get<AttendInfo>(s.Network.AttendCheck.UpdateAndGet).RewardList.Single().IsReceived);
                // A second send still succeeds, yet the mailbox below holds a single mail: the
                // day's reward is sent once.
                Assert.IsNull(s.Do(s.Network.AttendCheck.TrySendRewardMail));

                MailInfoViewOnly mail = s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll).Single();
                Assert.AreEqual(GameServer.Server.AttendRewardMail, mail.MailType);
                IssueMoneyResult reward = s.RunMails(mail.ID).Single().GetResult<IssueMoneyResult>();
                Assert.AreEqual((MoneyTypes.Gold, 1000), (reward.MoneyType, reward.Count));
                // The 1000 gold is added to the initial amount.
                Assert.AreEqual(SharedConstants.InitialGoldAmount + 1000, s.Get<AccountInfo>(s.Network.Account.Retrieve).gold);
            }
        }

        [Test]
        public void TheNextDaysItemRewardComesInAMailOfTheItemMailbox()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = s.SignUp("Erin")[0];
                s.Get<AttendInfo>(s.Network.AttendCheck.UpdateAndGet);
                s.Do(s.Network.AttendCheck.TrySendRewardMail);
                // Moving the next check time to now makes the next update count a new day, adding
                // a second reward.
                account.Attend.NextCheckTime = UTCDateTime.Now;
                Assert.AreEqual(2, s.Get<AttendInfo>(s.Network.AttendCheck.UpdateAndGet).RewardList.Count);
                Assert.IsNull(s.Do(s.Network.AttendCheck.TrySendRewardMail));

                // The item reward goes in a mail whose type is the attendance mail type with the
                // item suffix added.
                ServerMail item = account.Mails.Single(m => m.View.MailType == GameServer.Server.AttendRewardMail + GameServer.Server.ItemMailSuffix);
                Assert.AreEqual(MailActionTypes.IssueMiscItemAction, item.Action);
                Assert.AreEqual((1000004, 3), (((IssueMiscItemResult)item.Content).BaseItemIndex, ((IssueMiscItemResult)item.Content).Count));
            }
        }

        [Test]
        public void MailboxItemTakenOnceAndAMailDeleted()
        {
            using (var s = new ServerStandIn())
            {
                ServerAccount account = s.SignUp("Dave")[0];
                // Two mails put in directly by the server: an item mail, then a gem mail; ids[0]
                // is taken to be the item mail.
                s.Server.SendMail(account, GameServer.Server.AttendRewardMail, null, MailActionTypes.IssueMiscItemAction, new IssueMiscItemResult { BaseItemIndex = 1000004, Count = 3 }, null);
                s.Server.SendMail(account, GameServer.Server.AttendRewardMail, null, MailActionTypes.IssueMoney, new IssueMoneyResult { MoneyType = MoneyTypes.Gem, Count = 7 }, null);
                long[] ids = s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll).Select(m => m.ID).ToArray();

                Assert.AreEqual(3, s.RunMails(ids[0]).Single().GetResult<IssueMiscItemResult>().Count);
                Assert.AreEqual(3, s.Get<AccountInfo>(s.Network.Account.Retrieve).MiscItemInventory.Values.Single(i => i.BaseItemIndex == 1000004).StackCount);
                // A mail already taken is refused with InvalidMailAction and gives nothing again.
                Assert.IsNull(s.RunMails(ids[0]));
                Assert.AreEqual(ServerFailureType.InvalidMailAction, s.LastFailure);

                Assert.IsNull(s.Do(done => s.Network.MailBox.Delete(new[] { ids[1] }, done)));
                // The gem mail is deleted unrun and the taken item mail is gone too, so the
                // mailbox is empty.
                Assert.IsEmpty(s.Get<List<MailInfoViewOnly>>(s.Network.MailBox.GetAll));
                // The 7 gems were never issued, so cash stays at the initial amount.
                Assert.AreEqual(SharedConstants.InitialGemAmount, account.Info.cash);
            }
        }
    }
}
