using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : WeeklyDungeonEnterRequest
    /// Direction : Client to Server
    /// </summary>
    public class WeeklyDungeonEnterInfo
    {
        /// <summary>
        /// Same fields as GuerrillaDungeonEnterInfo.
        /// </summary>
        public string TargetStageSpec;
        public List<long> PartyMembers;
        public int HelpItemUniqueIndex;
    }
}
