namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : SolvedBasementDesireInfo
    /// Direction : Server to Client
    /// Note : 지하실 욕망 해결 결과
    /// </summary>
    public class SolvedBasementDesireInfo
    {
        /// <summary>
        /// A string timestamp, like those in BasementInfo, not a UTCDateTime.
        /// </summary>
        public string feverStartingTimestamp;
    }
}
