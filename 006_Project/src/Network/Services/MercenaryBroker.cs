/*
 * Sends mercenary broker trade and update requests to the server through the raw client's request
 * helper.
 */
using System.Collections.Generic;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services {
    public class MercenaryBroker {
        private RawClientRequestHelper client;

        public MercenaryBroker(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        public void Trade(int tradeId, List<long> heroListToTrade, CallbackDelegate<MercenaryTradeResultInfo> callback, FailoverDelegate failover) {
            // The trade ID and hero list are packed into one request object; this is the only call
            // here that takes a failover delegate.
            client.RequestWithLoading<MercenaryTradeRequestInfo, MercenaryTradeResultInfo>("/mercenarybroker/trade",
                new MercenaryTradeRequestInfo() {
                    TradeId = tradeId,
                    HeroListToTrade = heroListToTrade
                },
                callback,
                failover);
        }

        /// <summary>
        /// 용병단 업데이트를 명령.
        /// </summary>
        public void Update(int usedGem, CallbackDelegate<MercenaryBrokerUpdatePermitInfo> callback) {
            // Sent with Request rather than RequestWithLoading, and the gem amount the caller
            // passes is the request's only field.
            client.Request<MercenaryBrokerUpdateInfo, MercenaryBrokerUpdatePermitInfo>("/mercenarybroker/update", new MercenaryBrokerUpdateInfo() {
                UsedGem = usedGem
            }, callback);
        }
    }
}
