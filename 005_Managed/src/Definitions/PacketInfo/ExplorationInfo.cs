/*
 * Describes one exploration instance: its exploration index, the hero ids in the party, its UTC
 * start and end times, and the help item index and gold it used.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : ExplorationInfo
    /// Direction : Server to Client
    /// </summary>
    public class ExplorationInfo
    {
        public long InstanceID;
        public int ExplorationIndex;
        public List<long> PartyMembers;

        public UTCDateTime StartedTime;
        public UTCDateTime EndTime;
        public int HelpItemIndex;
        public int UsedGold;
    }
}
