/*
 * One history entry pairing a user id with that user's next requestable UTC time, used in
 * FriendSystemData's two history lists.
 */
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : FriendRequestHistoryInfo
    /// Direction : Server to Client
    /// </summary>
    public class FriendRequestHistoryInfo
    {
        private long userID;
        private UTCDateTime nextRequestableTime;

        public long UserID { get => userID; set => userID = value; }
        public UTCDateTime NextRequestableTime { get => nextRequestableTime; set => nextRequestableTime = value; }
    }
}
