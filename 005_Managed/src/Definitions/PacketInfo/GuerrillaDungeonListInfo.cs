using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonListInfo
    {
        /// <summary>
        /// Keyed by string, and each value also holds its own StageSpecName.
        /// </summary>
        public Dictionary<string, GuerrillaDungeonOpenInfo> List;
    }
}
