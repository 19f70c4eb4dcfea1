using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Request to link the account to a platform login, given by token and platform type.
    /// </summary>
    public class AccountLinkRequestInfo
    {
        public string AccessToken;                  // 소셜 서버로 부터 받은 토큰
        public PlatformTypes PlatformType;          // iOS, Android, Facebook 등등        
    }
}
