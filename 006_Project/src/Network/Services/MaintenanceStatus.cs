/*
 * Asks the server for a maintenance status and hands the caller back a UTC time.
 */
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Time;

namespace Inn.Client.Network.Services
{
    public class MaintenanceStatus
    {
        private RawClientRequestHelper client;

        public MaintenanceStatus(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void GetMaintenanceEndTime(CallbackDelegate<UTCDateTime> callback)
        {
            // No request body is sent, and the reply is decoded directly as a UTCDateTime.
            client.RequestWithLoading<UTCDateTime>("/maintenancestatus/getstatus", callback);
        }

       
    }
}
