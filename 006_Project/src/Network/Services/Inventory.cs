/*
 * Builds inventory request bodies and posts them to inventory endpoints through the raw client's
 * request helper. Extend and SaleEquipments wrap their arguments into request-info objects, while
 * the miscellaneous sale and refresh calls pass the caller's object or enum straight through. The
 * caller sees results only through the supplied delegate, and RefreshInventory is the one call
 * here whose delegate is typed with a result.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;

namespace Inn.Client.Network.Services {
    public class Inventory {
        private RawClientRequestHelper client;
        public Inventory(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 주어진 인벤토리를 확장합니다.
        /// </summary>
        public void Extend(InventoryType targetInventoryType, CallbackDelegate callback) {
            ExtendInventoryRequestInfo requestInfo =
                new ExtendInventoryRequestInfo() { TargetInventoryType = targetInventoryType };

            // TargetInventoryType is the only field set on the request, and the reply goes to the
            // non-generic callback.
            client.RequestWithLoading<ExtendInventoryRequestInfo>("/inventory/extend", requestInfo, callback);
        }

        /// <summary>
        /// 장비 아이템을 판매합니다.
        /// </summary>
        public void SaleEquipments(long[] equipItemInstanceIdList, CallbackDelegate callback) {
            SaleInventoryEquipItemsRequestInfo requestInfo =
                new SaleInventoryEquipItemsRequestInfo() {
                    EquipItemInstanceIdList = equipItemInstanceIdList
                };
            client.RequestWithLoading<SaleInventoryEquipItemsRequestInfo>("/inventory/saleequips", requestInfo, callback);
        }

        public void SaleMiscItems(SaleInventoryMiscItemsRequestInfo requestInfo, CallbackDelegate callback) {

            client.RequestWithLoading<SaleInventoryMiscItemsRequestInfo>("/inventory/salemiscs", requestInfo, callback);
        }

        /// <summary>
        /// Same endpoint and body as SaleMiscItems, but sent with Request instead of
        /// RequestWithLoading, so callers pick a variant by which helper method they want used.
        /// </summary>
        public void SaleMiscItemsOnLoading(SaleInventoryMiscItemsRequestInfo requestInfo, CallbackDelegate callback) {

            client.Request<SaleInventoryMiscItemsRequestInfo>("/inventory/salemiscs", requestInfo, callback);
        }


        /// <summary>
        /// 인벤토리를 정리합니다.
        /// 또한 우편함도 같이 정리됩니다.
        /// </summary>
        public void RefreshInventory(InventoryType targetInventoryType, CallbackDelegate<InventoryRefreshResultInfo> callback) {

            // The enum itself is the request body, and the reply is decoded as
            // InventoryRefreshResultInfo.
            client.RequestWithLoading<InventoryType, InventoryRefreshResultInfo>(
                                                "/inventory/refreshinventory", targetInventoryType, callback);
        }

    }
}
