/*
 * Reports which hero died in which party, along with the party's type.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class DungeonHeroDeathInfo
    {
        public PartyType PartyType;
        public long PartyID;
        public long HeroID;
    }
}
