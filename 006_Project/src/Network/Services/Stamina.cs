/*
 * Fetches and refills stamina on the server, and both calls return an UpdateStaminaResultInfo
 * through the callback.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;

namespace Inn.Client.Network.Services
{
    public class Stamina
    {
        private RawClient rawClient;
        private RawClientRequestHelper client;

        public Stamina(RawClient rawClient)
        {
            this.rawClient = rawClient;
            this.client = rawClient.RequestHelper;
        }

        public void UpdateAndGetStamina(CallbackDelegate<UpdateStaminaResultInfo> callback)
        {
            // Both calls use Request rather than RequestWithLoading.
            client.Request<UpdateStaminaResultInfo>("/stamina/updateandgetstamina", callback);
        }

        public void RefillStamina(StaminaRefillType type, CallbackDelegate<UpdateStaminaResultInfo> callback)
        {
            // The refill type enum itself is the request body.
            client.Request<StaminaRefillType, UpdateStaminaResultInfo>("/stamina/refillstamina", type, callback);
        }
    }

}
