using System.Collections.Generic;

using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : ProductCostInfo
    /// Direction : Server to Client
    /// Note : 캐시 상품 가격 정보 목록
    /// </summary>
    public class ProductCostInfo
    {
        /// <summary>
        /// Each int key maps to one pair of CostType and amount.
        /// </summary>
        public Dictionary<int, KeyValuePair<CostType, int>> ProductCostList;
    }
}
