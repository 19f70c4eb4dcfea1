using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : MercenaryTradeResult
    /// Direction : Server to Client
    /// Note : 용병 거래 결과
    /// </summary>
    public class MercenaryTradeResultInfo
    {
        /// <summary>
        /// The currencies have fixed fields; anything else arrives in AdditionalRewards.
        /// </summary>
        public int HonorPoint;
        public int Gold;
        public int Gem;
        public int Stamina;
        public List<ItemInfo> AdditionalRewards;
    }
}
