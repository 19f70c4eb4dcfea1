using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BedroomBuffInfo
    /// Direction : Server to Client
    /// Note : 침실 버프 정보
    /// </summary>
    public class BedroomBuffInfo
    {
        /// <summary>
        /// BuffFinishTime is UTC, so compare it against UTC time.
        /// </summary>
        public int BedLevel;
        public long UsingHeroId;
        public UTCDateTime BuffFinishTime;
    }
}
