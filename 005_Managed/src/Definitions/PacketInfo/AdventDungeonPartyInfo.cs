using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : PartyInfo
    /// Direction : Server to Client, Client to Server
    /// </summary>
    public class AdventDungeonPartyInfo
    {
        public long InstanceID;
        public string TargetStageSpec;
        /// <summary>
        /// One entry per hero: its instance ID and whether it is dead.
        /// </summary>
        public List<AdventPartyMemeberInfo> HeroList;
    }

    public class AdventPartyMemeberInfo
    {
        public long HeroInstanceId;
        public bool IsDead;
    }
}
