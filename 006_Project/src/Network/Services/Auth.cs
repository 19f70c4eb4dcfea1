/*
 * Performs login and captures the API key it returns. Login resets the RawClient's packet index,
 * sends the token and platform, and puts its own callback in front of the caller's. When the
 * response has an apikey, the key is stored on the RawClient before the caller's callback runs. A
 * null response or a missing key is turned into a failover with LoginFailureInvalidApikey, so the
 * caller's callback never receives a keyless result.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using Inn.Client.Network.RawClients;
using hcg;

namespace Inn.Client.Network.Services
{
    public class Auth 
    {
        #region field references
        RawClient rawClient;
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public Auth(RawClient rawClient)
        {
            this.rawClient = rawClient;
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void Login(string accessToken, PlatformTypes platform, 
                        CallbackDelegate<AuthLoginToClient> callback, FailoverDelegate failover)
        {
            // The packet index starts fresh before the login request is sent.
            this.rawClient.InitPacketIndex();
            this.client.RequestWithLoading("/auth/login",
                                            new LoginRequestInfo
                                            {
                                                AccessToken = accessToken,
                                                PlatformType = platform
                                            },
                                            delegate(AuthLoginToClient ret)
                                            {
                                                // Both checks are needed: reading apikey from a null
                                                // ret would throw, and a null apikey is never
                                                // written to the RawClient.
                                                if (ret != null && ret.apikey != null)
                                                {
                                                    this.rawClient.ApiKey = ret.apikey;
                                                    // Callers may pass no callback, and the key is still
                                                    // stored in that case.
                                                    if (callback != null)
                                                    {
                                                        callback(ret);
                                                    }
                                                }
                                                else
                                                {
                                                    failover(ServerFailureType.LoginFailureInvalidApikey);
                                                }
                                            },
                                            failover
                                            );
        }
        #endregion actions
    } // class Auth
} // namespace Inn.Client.Network.Services
