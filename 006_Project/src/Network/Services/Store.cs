/*
 * Sends store actions to the server: registering equipment for sale, a hero buying equipment, and
 * closing the store for its income result.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services
{
    public class Store
    {
        private RawClientRequestHelper client;

        public Store(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 장비아이템을 판매 등록합니다.
        /// </summary>
        public void RegisterEquipmentsToSell(SellEquipmentsRequestInfo requestInfo, CallbackDelegate<ConsignmentSaleInfo> callback)
        {
            client.RequestWithLoading<SellEquipmentsRequestInfo, ConsignmentSaleInfo>("/store/registerequipmentstosell", requestInfo, callback);
        }

        public void BuyEquipmentByHero(BuyEquipmentByHeroRequestInfo requestInfo, CallbackDelegate<SoldEquipmentToHeroInfo> callback) {
            // Uses Request rather than RequestWithLoading, unlike the other two calls in this
            // class.
            client.Request<BuyEquipmentByHeroRequestInfo, SoldEquipmentToHeroInfo>("/store/buyequipmentbyhero", requestInfo, callback);
        }

        /// <summary>
        /// 여인숙 폐업 신청
        /// </summary>
        public void CloseStore(CloseStoreRequestInfo requestInfo, CallbackDelegate<IncomeResultInfo> callback) {
            // The caller builds the CloseStoreRequestInfo, and the reply comes back as
            // IncomeResultInfo.
            client.RequestWithLoading<CloseStoreRequestInfo, IncomeResultInfo>("/store/closestore", requestInfo, callback);
        }

    }
}
