/*
 * Reports a hero death with the caller's DungeonHeroDeathInfo through Request. No callback is
 * passed, so the caller receives neither a result nor a failure notice.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class DungeonMission
    {
        RawClientRequestHelper client;

        public DungeonMission(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void HeroDeath(DungeonHeroDeathInfo requestInfo)
        {
            this.client.Request("/dungeonmission/herodeath", requestInfo);
        }
    }
}
