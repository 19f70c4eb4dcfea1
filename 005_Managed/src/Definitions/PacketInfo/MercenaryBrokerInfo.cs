using System.Collections.Generic;

using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : MercenaryBrokerInfo
    /// Direction : Server to Client
    /// Note : 용병 거래소 정보
    /// </summary>
    public class MercenaryBrokerInfo
    {
        /// <summary>
        /// TradeIds are the values sent back in MercenaryTradeRequestInfo.TradeId.
        /// </summary>
        public List<int> TradeIds;
        public UTCDateTime NextUpdateTime;
    }
    /// <summary>
    /// Packet : MercenaryBrokerUpdateRequest
    /// Direction : Client to Server
    /// Note : 용병 거래소 갱신 요청
    /// </summary>
    public class MercenaryBrokerUpdateInfo
    {
        public int UsedGem;
    }
    /// <summary>
    /// Packet : MercenaryBrokerUpdatePermit
    /// Direction : Server to Client
    /// Note : 용병 거래소 갱신 결과
    /// </summary>
    public class MercenaryBrokerUpdatePermitInfo
    {
        public int UsedGem;
        /// <summary>
        /// Info carries a whole MercenaryBrokerInfo alongside the gem count.
        /// </summary>
        public MercenaryBrokerInfo Info;
    }
}
