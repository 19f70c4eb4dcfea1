/*
 * Keeps the RawClient's request helper for version calls, but sends no request itself.
 */
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class Version
    {
        private RawClientRequestHelper client;

        public Version(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }
    }
}
