// Stand-in for the game server: friends (/friend/...) and looking a user up (/account/enquiryaccountby...).
using System.Collections.Generic;
using System.Linq;
using gartaVel.Engine.Time;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public partial class Server
    {
        // How many users the recommended list holds.
        private const int RecommendFriendCount = 10;

        private void RegisterFriendHandlers()
        {
            handlers["/friend/getfriendsystemdata"] = request =>
            {
                FriendSystemData friends = request.RequireAccount().Friends;
                friends.FriendDeleteCountStatusUpdate();
                return friends;
            };

            handlers["/friend/enquiryallfriend"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                return account.FriendUserIDs.Select(FindUser).Where(a => a != null).Select(Enquiry).ToArray();
            };

            // Others who are not friends yet and have no request of this account waiting, the latest logged in first.
            handlers["/friend/getrecommendfriendlist"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                return Accounts.Values
                    .Where(a => a != account && !account.FriendUserIDs.Contains(a.Info.userId) && PendingRequest(a, account) == null)
                    .OrderByDescending(a => a.LastLoginTime).Take(RecommendFriendCount).Select(Enquiry).ToArray();
            };

            // The request is a mail in the other's mailbox; running its action accepts it (AcceptFriendRequest).
            handlers["/friend/sendfriendrequest"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                long targetID = request.Read<long>();
                if (targetID == account.Info.userId)
                    throw new Refusal(ServerFailureType.CannotBeFriendYourSelf);
                ServerAccount target = FindUser(targetID);
                if (target == null)
                    throw new Refusal(ServerFailureType.FindingUserFailed);
                if (account.FriendUserIDs.Contains(targetID))
                    throw new Refusal(ServerFailureType.AlreadyBeingFriend);
                if (account.FriendUserIDs.Count >= FriendLimit(account))
                    throw new Refusal(ServerFailureType.FriendOverflow);
                if (PendingRequest(target, account) != null)
                    throw new Refusal(ServerFailureType.ShortageMailBox, "a request is already waiting");
                if (target.Mails.Count(m => m.Action == MailActionTypes.FriendRequest) >= FriendLimit(target))
                    throw new Refusal(ServerFailureType.FriendRequestCandidateOverflow);

                SendMail(target, FriendRequestMail, account.Info.name, MailActionTypes.FriendRequest, account.Info.userId,
                    new Dictionary<string, string> { { "user_id", account.Info.userId.ToString() } });
                AddHistory(account.Friends.RecentlyFriendRequestHistory, targetID);
                return null;
            };

            // Each friend gets ReceiverFriendShipPointCount by mail, once a day; the sender gains SenderFriendShipPointCount each.
            handlers["/friend/sendfriendshippoint"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                long[] targets = ReadFriends(request, account);
                UTCDateTime now = UTCDateTime.Now;
                if (targets.Any(id => account.Friends.RecentlyFriendShipPointSendHistory.Any(h => h.UserID == id && h.NextRequestableTime > now)))
                    throw new Refusal(ServerFailureType.AlreadySendFriendShipPoint);

                foreach (long id in targets)
                {
                    SendMail(FindUser(id), FriendShipPointMail, account.Info.name, MailActionTypes.IssueMoney,
                        new IssueMoneyResult { MoneyType = MoneyTypes.FriendshipPoint, Count = SharedConstants.ReceiverFriendShipPointCount },
                        new Dictionary<string, string> { { "count", SharedConstants.ReceiverFriendShipPointCount.ToString() } });
                    AddHistory(account.Friends.RecentlyFriendShipPointSendHistory, id);
                }
                GiveMoney(account, MoneyTypes.FriendshipPoint, SharedConstants.SenderFriendShipPointCount * targets.Length);
                return null;
            };

            // Both sides lose the friend; each deletion uses one of the day's MaxFriendShipDeleteRemainingCount.
            handlers["/friend/deletefriend"] = request =>
            {
                ServerAccount account = request.RequireAccount();
                long[] targets = ReadFriends(request, account);
                account.Friends.FriendDeleteCountStatusUpdate();
                if (account.Friends.FriendDeleteRemainingCount < targets.Length)
                    throw new Refusal(ServerFailureType.DailyFriendDeleteLimitOverflow);
                foreach (long id in targets)
                {
                    account.Friends.UseFriendDeleteCount();
                    account.FriendUserIDs.Remove(id);
                    ServerAccount friend = FindUser(id);
                    if (friend != null)
                        friend.FriendUserIDs.Remove(account.Info.userId);
                }
                return null;
            };
        }

        private ServerAccount FindUser(long userID)
        {
            return Accounts.Values.FirstOrDefault(a => a.Info.userId == userID);
        }

        private static ServerMail PendingRequest(ServerAccount to, ServerAccount from)
        {
            return to.Mails.FirstOrDefault(m => m.Action == MailActionTypes.FriendRequest && (long)m.Content == from.Info.userId);
        }

        // The user IDs of the request, each of them a friend.
        private static long[] ReadFriends(Request request, ServerAccount account)
        {
            long[] ids = request.Read<long[]>();
            if (ids == null || ids.Length == 0)
                throw new Refusal(ServerFailureType.InvalidOperation, "no user named");
            if (ids.Any(id => !account.FriendUserIDs.Contains(id)))
                throw new Refusal(ServerFailureType.IsNotFriend);
            return ids.Distinct().ToArray();
        }

        // Marks the user as done with until the day's reset (FriendDeleteRemainingCountResetHours).
        private static void AddHistory(List<FriendRequestHistoryInfo> history, long userID)
        {
            UTCDateTime now = UTCDateTime.Now;
            history.RemoveAll(h => h.UserID == userID || h.NextRequestableTime <= now);
            UTCDateTime reset = new UTCDateTime(now.Year, now.Month, now.Day, SharedConstants.FriendDeleteRemainingCountResetHours, 0, 0);
            history.Add(new FriendRequestHistoryInfo { UserID = userID, NextRequestableTime = reset > now ? reset : reset.AddDays(1) });
        }

        /// <summary>How many friends the account may have: its lobby level's AddFriendsLimit (LobbySpec).</summary>
        private static int FriendLimit(ServerAccount account)
        {
            var lobbies = MailAndQuestSpecs.All<LevelActorSpec>("LevelActorSpec_Data").Where(s => s.Type == LevelType.Lobby).Select(s => s.UniqueName);
            int level = account.Info.LevelInventory.Values.Where(l => lobbies.Contains(l.SpecName)).Select(l => l.Level).DefaultIfEmpty(1).Max();
            LobbySpec spec = MailAndQuestSpecs.All<LobbySpec>("LobbySpec_Data").FirstOrDefault(s => s.LobbyLevel == level);
            return spec == null ? 0 : spec.AddFriendsLimit;
        }

        /// <summary>
        /// Checks the friend request from that user can be accepted: gives the sender, or null when already friends (the
        /// mail then just goes).
        /// </summary>
        private ServerAccount CheckFriendRequest(ServerAccount account, long senderID)
        {
            ServerAccount sender = FindUser(senderID);
            if (sender == null)
                throw new Refusal(ServerFailureType.FindingUserFailed);
            if (account.FriendUserIDs.Contains(senderID))
                return null;
            if (account.FriendUserIDs.Count >= FriendLimit(account) || sender.FriendUserIDs.Count >= FriendLimit(sender))
                throw new Refusal(ServerFailureType.FriendOverflow);
            return sender;
        }

        private AccountEnquiryResult AcceptFriendRequest(ServerAccount account, long senderID)
        {
            ServerAccount sender = CheckFriendRequest(account, senderID);
            if (sender == null)
                return Enquiry(FindUser(senderID));
            account.FriendUserIDs.Add(senderID);
            sender.FriendUserIDs.Add(account.Info.userId);
            return Enquiry(sender);
        }

        private static AccountEnquiryResult Enquiry(ServerAccount account)
        {
            return new AccountEnquiryResult
            {
                UserID = account.Info.userId,
                UserName = account.Info.name,
                AccountLevel = account.Info.level,
                LastLoginTime = account.LastLoginTime,
                Mascot = account.Info.AccountMascot,
            };
        }
    }
}
