namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : SolveBasementDesireRequestInfo
    /// Direction : Client to Server
    /// Note : 지하실 욕망 해결 요청
    /// </summary>
    public class SolveBasementDesireRequestInfo
    {
        /// <summary>
        /// partyId is the one returned in BasementStartedInfo.
        /// </summary>
        public long partyId;
    }
}
