using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonReturnRequest
    /// Direction : Client to Server
    /// </summary>
    public class GuerrillaDungeonReturnInfo
    {
        /// <summary>
        /// PartyID is the value from GuerrillaDungeonEnterPermitInfo.
        /// </summary>
        public long PartyID;
        public List<long> PartyMembers;
    }
}
