/*
 * Wraps the pub request board endpoints: refreshing the list, then starting, completing or
 * cancelling a single request. Each method passes the caller's request-info object unchanged to
 * the raw client's request helper and returns the typed reply through the callback.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    public class PubRequest {
        private RawClientRequestHelper client;

        public PubRequest(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 의뢰 게시판 리스트를 갱신한다.
        /// </summary>
        public void RefreshPubRequest(RefreshPubRequestInfo requestInfo, CallbackDelegate<RefreshPubRequestResultInfo> callback) {
            // The refresh parameters arrive fully built from the caller, since nothing is added
            // here.
            client.RequestWithLoading<RefreshPubRequestInfo, RefreshPubRequestResultInfo>("/pubrequest/refresh", requestInfo, callback);
        }

        /// <summary>
        /// 의뢰를 시작한다.
        /// </summary>
        public void StartPubRequest(StartPubRequestInfo requestInfo, CallbackDelegate<StartPubRequestResultInfo> callback) {
            client.RequestWithLoading<StartPubRequestInfo, StartPubRequestResultInfo>("/pubrequest/start", requestInfo, callback);
        }
        /// <summary>
        /// 의뢰를 완료한다.
        /// </summary>
        public void CompletePubRequest(CompletePubRequestInfo requestInfo, CallbackDelegate<CompletePubRequestResultInfo> callback) {
            client.RequestWithLoading<CompletePubRequestInfo, CompletePubRequestResultInfo>("/pubrequest/complete", requestInfo, callback);
        }

        /// <summary>
        /// 의뢰를 취소한다.
        /// </summary>
        public void CancelPubRequest(CompletePubRequestInfo requestInfo, CallbackDelegate<CompletePubRequestResultInfo> callback) {
            // Cancel reuses CompletePubRequestInfo as its body and CompletePubRequestResultInfo as
            // its reply, so it shares one request shape with completion and differs only in
            // endpoint.
            client.RequestWithLoading<CompletePubRequestInfo, CompletePubRequestResultInfo>("/pubrequest/cancel", requestInfo, callback);
        }
    }
}
