// Stand-in for the game server: one account and the state the handlers keep for it.
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;

namespace GameServer
{
    public class ServerAccount
    {
        public string AccountID;
        public PlatformTypes Platform;
        public string AccessToken;
        public string ApiKey;
        public int SessionIndex;
        public AccountInfo Info;
        public FriendSystemData Friends = new FriendSystemData();
        public System.Collections.Generic.List<long> FriendUserIDs = new System.Collections.Generic.List<long>();
        public gartaVel.Engine.Time.UTCDateTime LastLoginTime;
        public ArenaStatusInfo HonorArena;
        public System.Collections.Generic.List<MailInfoViewOnly> Mails = new System.Collections.Generic.List<MailInfoViewOnly>();
        public AttendInfo Attend = new AttendInfo { RewardList = new System.Collections.Generic.List<AttendRewardInfo>() };
    }
}
