/*
 * Wraps starting, finishing and cancelling an exploration, with each method forwarding a
 * caller-built request object to its own endpoint. Start yields an ExplorationInfo and Finish
 * yields an ExplorationResultInfo. Cancel reports only completion.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class Exploration
    {
        RawClientRequestHelper client;

        public Exploration(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Start(StartExplorationRequestInfo requestInfo, CallbackDelegate<ExplorationInfo> callback)
        {
            this.client.RequestWithLoading("/exploration/start", requestInfo, callback);
        }

        public void Finish(FinishExplorationRequestInfo requestInfo, CallbackDelegate<ExplorationResultInfo> callback)
        {
            this.client.RequestWithLoading("/exploration/finish", requestInfo, callback);
        }

        public void Cancel(CancelExplorationRequestInfo requestInfo, CallbackDelegate callback)
        {
            this.client.RequestWithLoading("/exploration/cancel", requestInfo, callback);
        }
    }
}
