/*
 * Pairs an access token with the platform kind it belongs to. Both are plain get/set properties
 * over private fields with no validation, so the token may be null or empty and the platform
 * starts at the enum default.
 */
using Inn.Network.API.Definitions.Types;


namespace Inn.Network.API.Definitions.PlatformAccounts
{
    //=====================================================
    // 플랫폼 계정 정보
    //=====================================================
    public class PlatformAccountInfo
    {
        //------------------------------------------------
        // 필드
        //------------------------------------------------
        private string accessToken;
        private PlatformTypes platform;

        //------------------------------------------------
        // 프로퍼티
        //------------------------------------------------
        public string AccessToken { get { return this.accessToken; } set { this.accessToken = value; } }
        public PlatformTypes Platform { get { return this.platform; } set { this.platform = value; } }
    }
}
