/*
 * Forwards cash-shop purchases and the price-list request to the helper taken from the RawClient.
 * BuyProduct sends the caller's request object, GetAllProductCost sends no body, and both report
 * only through typed callbacks.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class CashShop
    {
        RawClientRequestHelper client;

        public CashShop(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void BuyProduct(BuyCashShopProductRequestInfo request, CallbackDelegate<BoughtCashShopProductInfo> callback)
        {
            this.client.RequestWithLoading("/cashshop/buyproduct", request, callback);
        }

        public void GetAllProductCost(CallbackDelegate<ProductCostInfo> callback)
        {
            this.client.RequestWithLoading("/cashshop/getallproductcost", callback);
        }
    }
}
