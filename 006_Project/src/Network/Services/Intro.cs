/*
 * Sends intro-stage notifications to the server through the raw client's request helper, one
 * request per call.
 */
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services {
    public class Intro {
        private RawClientRequestHelper client;
        public Intro(RawClient rawClient) {
            this.client = rawClient.RequestHelper;
        }

        /// <summary>
        /// 튜토리얼 전투가 종료되었음을 서버에게 알림
        /// </summary>
        public void Battle(CallbackDelegate callback) {
            // A bare object is sent as the body, so the request carries no fields.
            client.Request("/intro/battle", new object(), callback);
        }

        public void SawSynopsis(FailoverDelegate failover) {
            // Only a failover delegate is passed here, with no success callback.
            client.Request("/intro/synopsis", failover);
        }
    }
}
