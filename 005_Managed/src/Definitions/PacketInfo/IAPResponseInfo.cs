using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : IAPResponse
    /// Direction : Server to Client
    /// </summary>
    public class IAPResponseInfo
    {
        public string ProductId;
        /// <summary>
        /// BoughtProductInfo carries the same purchase details as a cash shop buy.
        /// </summary>
        public bool IsValidPurchase;
        public CostType CostType;
        public int CostAmount;

        public BoughtCashShopProductInfo BoughtProductInfo;
    }
}
