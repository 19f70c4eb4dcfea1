// Stand-in for the game server: friends (/friend/...).
using System.Linq;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.PacketInfo;

namespace GameServer
{
    public partial class Server
    {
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
                return account.FriendUserIDs.Select(id => Accounts.Values.FirstOrDefault(a => a.Info.userId == id))
                    .Where(a => a != null).Select(Enquiry).ToArray();
            };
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
