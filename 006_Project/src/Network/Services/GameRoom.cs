/*
 * Starts a game room by posting the caller's GamerInfo through Request rather than
 * RequestWithLoading, and passes back a GamerAfterPlayInfo. No failover handler is offered, so the
 * caller gets no separate failure path.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class GameRoom
    {
        #region field references
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public GameRoom(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void Start(GamerInfo requestInfo, CallbackDelegate<GamerAfterPlayInfo> callback)
        {

            this.client.Request("/gameroom/start", requestInfo, callback);
        }
        #endregion actions

    }
}
