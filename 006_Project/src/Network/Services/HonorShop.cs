/*
 * Honor-shop calls: refreshing the list, refreshing prices, and buying a hero or a rune. Both
 * purchases send the same HonorShopRequestInfo to separate endpoints. Each fills the field for the
 * item being bought and leaves the other field empty.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Client.Network.Services
{
    public class HonorShop
    {
        RawClientRequestHelper client;

        public HonorShop(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void RefreshHonorShopList(CallbackDelegate<HonorShopInfo> callback)
        {
            // No body is sent, and the new list comes back as a HonorShopInfo.
            this.client.RequestWithLoading("/honorshop/refreshlist", callback);
        }

        public void PurchaseHonorHero(string requestName, CallbackDelegate<HonorShopResponseInfo> callback)
        {
            // The rune index is set to ItemGenBaseSpec.InvalidIndex, so only the hero name carries
            // a value.
            this.client.RequestWithLoading("/honorshop/purchasehero",
                new HonorShopRequestInfo
                {
                    HeroUniqueName = requestName,
                    RuneUniqueIndex = ItemGenBaseSpec.InvalidIndex,
                },
                callback);
        }

        public void PurchaseHonorRune(int requestIndex, CallbackDelegate<HonorShopResponseInfo> callback)
        {
            // The hero name is null here, matching the invalid rune index used in
            // PurchaseHonorHero.
            this.client.RequestWithLoading("/honorshop/purchaserune",
                new HonorShopRequestInfo
                {
                    HeroUniqueName = null,
                    RuneUniqueIndex = requestIndex,
                },
                callback);
        }

        public void RefreshPrice(CallbackDelegate<HonorShopPriceInfo> callback)
        {
            this.client.RequestWithLoading("/honorshop/updateprice", callback);
        }
    }
}
