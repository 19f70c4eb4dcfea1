namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : CancelUsingBedRequest
    /// Direction : Client to Server
    /// Note : 침실 이용 중지 요청
    /// </summary>
    public class CancelUsingBedRequestInfo
    {
        /// <summary>
        /// BedIndex matches the index in UseBedRequestInfo and UsingBedInfo.
        /// </summary>
        public int BedIndex;
    }
}
