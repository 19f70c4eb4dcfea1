/*
 * Posts a hire-notice check for one hero ID wrapped in a HireNotiCheckInfo. The callback defaults
 * to null, so callers may leave it out.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class Hero
    {
        RawClientRequestHelper client;

        public Hero(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void HireNotifyCheck(long heroID, CallbackDelegate callback = null)
        {
            this.client.Request("/hero/hirenoticheck", new HireNotiCheckInfo
            {
                HeroID = heroID
            }, callback);
        }
    }
}
