using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : PartyInfo
    /// Direction : Server to Client, Client to Server
    /// </summary>
    public class PartyInfo
    {
        public long InstanceID;
        public int FormationSpecIndex;
        public Dictionary<int, long> HeroList;

        /// <summary>
        /// Starts with an empty HeroList, so it is not null after construction.
        /// </summary>
        public PartyInfo()
        {
            InstanceID = 0;
            HeroList = new Dictionary<int, long>();
        }
        /// <summary>
        /// Keeps the caller's dictionary reference rather than a copy, and leaves InstanceID at 0.
        /// </summary>
        public PartyInfo(int id, Dictionary<int, long> list)
        {
            InstanceID = 0;
            FormationSpecIndex = id;
            HeroList = list;
        }
    }
    /// <summary>
    /// Packet : PartyHeroInfo
    /// Direction : Client to Server
    /// </summary>
    public class PartyHeroInfo
    {
        /// <summary>
        /// HeroList here has no default and stays null until set.
        /// </summary>
        public int FormationSpecIndex;
        public Dictionary<int, long> HeroList;
    }
}
