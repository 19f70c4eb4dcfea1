/*
 * Sends scenario dungeon entry, return and rebirth requests to the server through the raw client's
 * request helper, each with its own request-info type.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Client.Network.Services
{
    public class ScenarioDungeon
    {
        private RawClientRequestHelper client;

        public ScenarioDungeon(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void Enter(ScenarioDungeonEnterInfo requestInfo, CallbackDelegate<ScenarioDungeonEnterPermitInfo> callback)
        {
            // Enter and Return each get a permit object back through a typed callback.
            client.RequestWithLoading<ScenarioDungeonEnterInfo, ScenarioDungeonEnterPermitInfo>("/scenariodungeon/enter",
                                                                                                requestInfo,
                                                                                                callback);
        }

        public void Return(ScenarioDungeonReturnInfo requestInfo, CallbackDelegate<ScenarioDungeonReturnPermitInfo> callback)
        {
            client.RequestWithLoading<ScenarioDungeonReturnInfo, ScenarioDungeonReturnPermitInfo>("/scenariodungeon/return",
                                                                                                    requestInfo,
                                                                                                    callback);
        }

        public void Rebirth(ScenarioDungeonRebirthInfo requestInfo, CallbackDelegate callback)
        {
            // Rebirth uses the non-generic callback, so no permit type is read from the reply.
            client.RequestWithLoading<ScenarioDungeonRebirthInfo>("/scenariodungeon/rebirth",
                                                                  requestInfo,
                                                                  callback);
        }
    }
}
