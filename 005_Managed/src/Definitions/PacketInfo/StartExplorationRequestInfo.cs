using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : StartExplorationRequest
    /// Direction : Client to Server
    /// </summary>
    public class StartExplorationRequestInfo
    {
        /// <summary>
        /// The field names match ExplorationInfo, except ExplorationId against ExplorationIndex.
        /// </summary>
        public int ExplorationId;
        public List<long> PartyMembers;
        public int HelpItemIndex;
    }
}
