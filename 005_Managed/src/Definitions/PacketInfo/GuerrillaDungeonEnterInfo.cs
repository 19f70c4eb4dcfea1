using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonEnterRequest
    /// Direction : Client to Server
    /// </summary>
    public class GuerrillaDungeonEnterInfo
    {
        /// <summary>
        /// Same fields as the advent request, except the ticket flag.
        /// </summary>
        public string TargetStageSpec;
        public List<long> PartyMembers;
        public int HelpItemUniqueIndex;
    }
}
