using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : MercenaryTradeRequest
    /// Direction : Client to Server
    /// Note : 용병 거래 요청
    /// </summary>
    public class MercenaryTradeRequestInfo
    {
        /// <summary>
        /// TradeId is taken from MercenaryBrokerInfo.TradeIds.
        /// </summary>
        public int TradeId;
        public List<long> HeroListToTrade;
    }
}
