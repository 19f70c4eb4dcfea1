using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BasementStartRequestInfo
    /// Direction : Client to Server
    /// Note : 지하실 시작 요청
    /// </summary>
    public class BasementStartRequestInfo
    {
        /// <summary>
        /// The reply, BasementStartedInfo, returns the partyId that later basement requests use.
        /// </summary>
        public long itemInstanceId;
        public List<long> heroIDList;
    }
}
