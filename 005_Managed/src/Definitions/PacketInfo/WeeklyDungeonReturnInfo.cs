using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : WeeklyDungeonReturnRequest
    /// Direction : Client to Server
    /// </summary>
    public class WeeklyDungeonReturnInfo
    {
        /// <summary>
        /// PartyID comes from WeeklyDungeonEnterPermitInfo.
        /// </summary>
        public long PartyID;
        public List<long> PartyMembers;
    }
}
