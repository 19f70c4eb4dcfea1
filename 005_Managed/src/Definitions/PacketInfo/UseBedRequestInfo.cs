namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : UseBedRequest
    /// Direction : Client to Server
    /// Note : 침실 이용 요청
    /// </summary>
    public class UseBedRequestInfo
    {
        /// <summary>
        /// BedIndex is the key that the cancel and complete requests use.
        /// </summary>
        public int BedIndex;
        public long UsingHeroId;
    }
}
