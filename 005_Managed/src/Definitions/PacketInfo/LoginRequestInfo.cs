/*
 * Login request carrying a platform access token and platform type; both properties pass straight
 * through to their private fields, so no validation happens here.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : LoginRequest
    /// Direction : Client to Server
    /// </summary>
    public class LoginRequestInfo
    {
        private string accessToken;
        private PlatformTypes platformType;

        public string AccessToken { get => accessToken; set => accessToken = value; }
        public PlatformTypes PlatformType { get => platformType; set => platformType = value; }
    }
}
