using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : IAPRequestPacket
    /// Direction : Client to server
    /// </summary>
    public class IAPRequestInfo
    {
        /// <summary>
        /// Receipt strings sent with PlatformType, as in the login request.
        /// </summary>
        public string ProductId;
        public string OrderId;
        public string PurchaseToken;
        public PlatformTypes PlatformType;
    }
}
