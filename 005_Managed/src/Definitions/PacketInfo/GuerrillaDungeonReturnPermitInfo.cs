/*
 * Result of returning a party from a guerrilla dungeon: the party and its member ids, summed hero
 * and account experience, reward gold and reward items.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonReturnPermitPacket
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonReturnPermitInfo
    {
        public long PartyID;
        public List<long> PartyMembers;

        public int TotalHeroExp;
        public int TotalAccountExp;
        public int RewardGold;
        public List<ItemInfo> RewardItems;
    }
}
