/*
 * Runs restaurant production on the server: starting a production, then completing, cancelling or
 * boosting it. Each call forwards the caller's request object to its own endpoint and returns the
 * typed reply through the callback.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    public class Restaurant {
        private RawClientRequestHelper client;

        public Restaurant(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 식당 생산 서비스
        /// </summary>
        public void StartProduction(StartRestaurantProductionRequestInfo requestInfo, CallbackDelegate<RestaurantProductionInfo> callback) {
            // Only starting returns RestaurantProductionInfo, while the other three calls return
            // RestaurantProductInfo.
            client.RequestWithLoading<StartRestaurantProductionRequestInfo, RestaurantProductionInfo>("/restaurant/start", requestInfo, callback);
        }

        /// <summary>
        /// 식당 생산 완료 서비스
        /// </summary>
        public void CompleteProduction(CompleteRestaurantProductionRequestInfo requestInfo, CallbackDelegate<RestaurantProductInfo> callback) {
            client.RequestWithLoading<CompleteRestaurantProductionRequestInfo, RestaurantProductInfo>("/restaurant/complete", requestInfo, callback);
        }

        /// <summary>
        /// 식당 생산 취소 서비스
        /// </summary>
        public void CancelProduction(CompleteRestaurantProductionRequestInfo requestInfo, CallbackDelegate<RestaurantProductInfo> callback) {
            // Cancel reuses the completion request type, so a body built for completion also fits
            // here.
            client.RequestWithLoading<CompleteRestaurantProductionRequestInfo, RestaurantProductInfo>("/restaurant/cancel", requestInfo, callback);
        }

        /// <summary>
        /// 식당 생산 가속 서비스
        /// </summary>
        public void BoostProduction(BoostRestaurantProductionRequestInfo requestInfo, CallbackDelegate<RestaurantProductInfo> callback) {
            // Boost has its own request type but shares its reply type with complete and cancel.
            client.RequestWithLoading<BoostRestaurantProductionRequestInfo, RestaurantProductInfo>("/restaurant/boost", requestInfo, callback);
        }
    }
}
