/*
 * Posts a log entry to the server's error endpoint through the raw client's request helper.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Log;

namespace Inn.Client.Network.Services
{
    public class LogError
    {
        private RawClientRequestHelper client;

        public LogError(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void ReportError(LogContent requestInfo, CallbackDelegate<long> callback, FailoverDelegate failover)
        {
            // The server's reply is typed as a long, and the failover is passed on along with the
            // callback.
            client.Request<LogContent, long>("/log/error", requestInfo, callback, failover);
        }
    }
}
