/*
 * Holds a player's friend-system state: the friendship point total and its timestamp, remaining
 * friend deletions and their timestamp, and two recent-history lists of FriendRequestHistoryInfo
 * entries. Every property is a plain pass-through to its private field with no validation. The
 * friendship point total is a long, unlike the int deletion count.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : FriendSystemDataInfo
    /// Direction : Server to Client
    /// </summary>
    public class FriendSystemData
    {
        private long friendShipPoint;
        private UTCDateTime friendShipPointTimeStamp;
        private int friendDeleteRemainingCount;
        private UTCDateTime friendDeleteTimeStamp;
        private List<FriendRequestHistoryInfo> recentlyFriendRequestHistory;
        private List<FriendRequestHistoryInfo> recentlyFriendShipPointSendHistory;

        public long FriendShipPoint { get => friendShipPoint; set => friendShipPoint = value; }
        public UTCDateTime FriendShipPointTimeStamp { get => friendShipPointTimeStamp; set => friendShipPointTimeStamp = value; }
        public int FriendDeleteRemainingCount { get => friendDeleteRemainingCount; set => friendDeleteRemainingCount = value; }
        public UTCDateTime FriendDeleteTimeStamp { get => friendDeleteTimeStamp; set => friendDeleteTimeStamp = value; }
        public List<FriendRequestHistoryInfo> RecentlyFriendRequestHistory { get => recentlyFriendRequestHistory; set => recentlyFriendRequestHistory = value; }
        public List<FriendRequestHistoryInfo> RecentlyFriendShipPointSendHistory { get => recentlyFriendShipPointSendHistory; set => recentlyFriendShipPointSendHistory = value; }

        /// <summary>
        /// Starts both history lists empty instead of null, so entries can be added right after
        /// construction; assigning a property later replaces the list, and a null assignment is
        /// kept as is.
        /// </summary>
        public FriendSystemData()
        {
            RecentlyFriendRequestHistory = new List<FriendRequestHistoryInfo>();
            RecentlyFriendShipPointSendHistory = new List<FriendRequestHistoryInfo>();
        }
    }
}
