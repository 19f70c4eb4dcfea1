/*
 * Account creation request carrying a user name, platform access token, platform type and
 * language.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : CreateAccountRequest
    /// Direction : Client to Server
    /// </summary>
    public class CreateAccountRequestInfo
    {
        /// <summary>
        /// Each property below reads and writes its private field directly with no checks, so a
        /// null or empty name or token passes through unchanged.
        /// </summary>
        private string userName;
        private string accessToken;
        private PlatformTypes platformType;
        private LanguageType languageType;

        public string UserName { get => userName; set => userName = value; }
        public string AccessToken { get => accessToken; set => accessToken = value; }
        public PlatformTypes PlatformType { get => platformType; set => platformType = value; }
        public LanguageType LanguageType { get => languageType; set => languageType = value; }
    }
}
