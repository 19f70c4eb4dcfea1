/*
 * Reports a monster kill for a party and flags whether it was a boss.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class DungeonMonsterKillInfo
    {
        public PartyType PartyType;
        public long PartyID;
        public bool IsBoss;
    }
}
