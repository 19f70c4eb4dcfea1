namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : HonorShopRequest
    /// Direction : Client to Server
    /// </summary>
    public class HonorShopRequestInfo {
        /// <summary>
        /// One request carries both a hero name and a rune index.
        /// </summary>
        public string HeroUniqueName;
        public int RuneUniqueIndex;
    }
}
