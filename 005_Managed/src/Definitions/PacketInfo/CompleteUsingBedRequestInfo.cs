namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : CompleteUsingBedRequest
    /// Direction : Client to Server
    /// Note : 침실 이용 완료 요청
    /// </summary>
    public class CompleteUsingBedRequestInfo
    {
        public int BedIndex;
        /// <summary>
        /// GemCost is the gem price the client states for completing the bed.
        /// </summary>
        public int GemCost;
    }
}
