using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BuyCashShopProductRequest
    /// Direction : Client to Server
    /// Note : 캐시 상점 구매 요청
    /// </summary>
    public class BuyCashShopProductRequestInfo
    {
        /// <summary>
        /// PurchaseCostType and CostAmount state the price the client expects, the same pair
        /// ProductCostInfo holds.
        /// </summary>
        public int ProductIndex;
        public CostType PurchaseCostType;
        public int CostAmount;
        public string HeroNameToPurchase;
    }
}
