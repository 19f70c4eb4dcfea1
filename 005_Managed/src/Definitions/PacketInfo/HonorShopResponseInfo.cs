using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : HonorShopResponse
    /// Direction : Server to Client
    /// </summary>
    public class HonorShopResponseInfo
    {
        /// <summary>
        /// Holds both a hero and a rune, matching the two request fields.
        /// </summary>
        public HeroInfo PurchasedHero;
        public ItemInfo PurchasedRune;
    }
}
