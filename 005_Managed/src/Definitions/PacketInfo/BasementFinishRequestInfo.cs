namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BasementFinishRequestInfo
    /// Direction : Client to Server
    /// Note : 지하실 완료 요청
    /// </summary>
    public class BasementFinishRequestInfo
    {
        /// <summary>
        /// partyId is the one returned in BasementStartedInfo.
        /// </summary>
        public long partyId;
    }
}
