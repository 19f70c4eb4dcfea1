namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BasementStartedInfo
    /// Direction : Server to Client
    /// Note : 지하실 시작 결과
    /// </summary>
    public class BasementStartedInfo
    {
        /// <summary>
        /// partyId is sent back by the finish and desire requests; the rest repeats BasementInfo.
        /// </summary>
        public long partyId;
        public string basementStartingTimestamp;

        public int satisfactionCount;
        public int feverCount;
        public string lastFeverStartingTimestamp;
    }
}
