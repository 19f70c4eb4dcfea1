namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : ItemSynthesisRequest
    /// Direction : Client to Server
    /// Note : 아이템 합성 요청
    /// </summary>
    public class ItemSynthesisRequestInfo
    {
        /// <summary>
        /// MaterialItemIDList is an array with no default, so it stays null until set.
        /// </summary>
        private long targetID;
        private long[] materialItemIDList;

        public long TargetID { get => targetID; set => targetID = value; }
        public long[] MaterialItemIDList { get => materialItemIDList; set => materialItemIDList = value; }
    }
}
