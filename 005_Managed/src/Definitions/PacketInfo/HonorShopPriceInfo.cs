using System.Collections.Generic;

using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : HonorShopPriceInfo
    /// Direction : Server to Client
    /// </summary>
    public class HonorShopPriceInfo
    {
        /// <summary>
        /// Prices are set per hero grade and per rune rarity, not per item.
        /// </summary>
        public Dictionary<HeroGrade, int> HeroPrices;
        public Dictionary<Rarity, int> RunePrices;
    }
}
