/*
 * Current honor shop stock: hero names and rune indexes on offer, a purchased flag per hero keyed
 * by string and per rune keyed by int, and the next UTC refresh time.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : HonorShopInfo
    /// Direction : Server to Client
    /// </summary>
    public class HonorShopInfo
    {
        public List<string> CurrentHonorHeroes;
        public List<int> CurrentHonorRunes;
        public Dictionary<string, bool> IsHeroPurchased;
        public Dictionary<int, bool> IsRunePurchased;
        public UTCDateTime NextRefreshTime;
    }
}
