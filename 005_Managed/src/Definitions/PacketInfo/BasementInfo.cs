namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BasementInfo
    /// Direction : Server to Client
    /// Note : 지하실 정보
    /// </summary>
    public class BasementInfo
    {
        /// <summary>
        /// Timestamps here are strings, not UTCDateTime as in most other packets.
        /// </summary>
        public string basementStartingTimestamp;

        public int satisfactionCount;
        public int feverCount;
        public string lastFeverStartingTimestamp;
    }
}
