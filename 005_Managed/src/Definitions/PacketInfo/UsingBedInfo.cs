using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : UsingBedInfo
    /// Direction : Server to Client
    /// Note : 진행중인 침실 이용 정보
    /// </summary>
    public class UsingBedInfo
    {
        /// <summary>
        /// Both times are UTC; BedIndex and UsingHeroId match UseBedRequestInfo.
        /// </summary>
        public int BedLevel;
        public int BedIndex;
        public long UsingHeroId;
        public int UsedGold;
        public UTCDateTime StartTime;
        public UTCDateTime FinishTime;
    }
}
