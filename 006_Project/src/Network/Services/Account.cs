/*
 * Client-side wrapper for the account endpoints. Each method packs its arguments into a request
 * body, either one plain value or a request-info object, and hands it to the
 * RawClientRequestHelper with an endpoint path and the caller's callbacks. Results come back only
 * through those callbacks, never as return values. Create and ResetForDev first call
 * InitPacketIndex on the RawClient, which is why the RawClient is kept next to the helper. Every
 * other method talks only to the helper.
 */
using Inn.Network.API.Definitions.Protocol;
using Inn.Network.API.Definitions.ResultInfo;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;
using Server.Definitions.PacketInfo;

namespace Inn.Client.Network.Services
{
    public class Account
    {
        #region field references
        /// <summary>
        /// Used only for the InitPacketIndex calls; every request itself goes through the helper in
        /// client.
        /// </summary>
        RawClient rawClient;
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public Account(RawClient rawClient)
        {
            this.rawClient = rawClient;
            // The helper is read once here, and later requests use this cached reference.
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void Create(string userName, string accessToken, PlatformTypes platform, LanguageType languageType, 
                                            CallbackDelegate callback, FailoverDelegate failoverDelegate)
        {
            // The packet index is reset before account creation, the same step Login and
            // ResetForDev take before their requests.
            this.rawClient.InitPacketIndex();
            // All four arguments travel together in one CreateAccountRequestInfo, and
            // failoverDelegate is passed through untouched.
            this.client.RequestWithLoading("/account/create",
                                            new CreateAccountRequestInfo
                                            {
                                                AccessToken = accessToken,
                                                UserName = userName,
                                                PlatformType = platform,
                                                LanguageType = languageType
                                            },
                                            callback,
                                            failoverDelegate);
        }

        public void IsExistUserName(string userName,
                                                CallbackDelegate<bool> callback, FailoverDelegate failover)
        {
            // The bare name string is the whole body, and the server's answer arrives as a bool in
            // the callback.
            this.client.Request("/account/isexistusername",
                                            userName,
                                            callback,
                                            failover);
        }
        
        public void ChangeUserName(string userName,
									CallbackDelegate callback, FailoverDelegate failover)
		{
			// As in IsExistUserName, the body is just the string, but this call goes through
			// RequestWithLoading and its callback carries no result value.
			this.client.RequestWithLoading("/account/changeusername",
											userName,
											callback,
											failover);
		}

        public void Retrieve(CallbackDelegate<AccountInfo> callback)
        {
            // Uses the overload that takes only a path and a typed callback, so no body and no
            // failover are sent, and an AccountInfo is delivered.
            this.client.RequestWithLoading("/account/retrieve", callback);
        }

        public void GetAccountLevel(long userID, CallbackDelegate<int> callback)
        {
            // The user ID is the whole body, and the level comes back as an int.
            this.client.Request("/account/getaccountlevel", userID, callback);
        }

        public void Reset(string accessToken, PlatformTypes platform, CallbackDelegate callback, FailoverDelegate failover)
        {
            // Reuses LoginRequestInfo, the same body shape Auth.Login sends, without calling
            // InitPacketIndex first.
            this.client.RequestWithLoading("/account/resetaccount",
                                            new LoginRequestInfo
                                            {
                                                AccessToken = accessToken,
                                                PlatformType = platform
                                            },
                                            callback,
                                            failover);
        }

        public void ResetForDev(string accessToken, PlatformTypes platform, CallbackDelegate callback, FailoverDelegate failover)
        {
            // Unlike Reset, this variant resets the packet index first and targets a separate
            // endpoint.
            this.rawClient.InitPacketIndex();
            this.client.RequestWithLoading("/account/resetaccount_for_dev",
                                            new LoginRequestInfo
                                            {
                                                AccessToken = accessToken,
                                                PlatformType = platform
                                            },
                                            callback,
                                            failover);
        }

        public void SetAccountMascot(int setId, HeroGrade grade, CallbackDelegate callback)
        {
            // Set ID and grade travel together in an AccountMascotInfo, and the callback carries
            // no result.
            this.client.RequestWithLoading("/account/setaccountmascot", new AccountMascotInfo { Grade = grade, SetID = setId }, callback);
        }

		/// <summary>
		/// Both EnquiryAccount overloads share one callback type. A long ID goes to the by-id
		/// endpoint and a string name to the by-name endpoint, so overload resolution alone picks
		/// the route.
		/// </summary>
		public void EnquiryAccount(long targetUserID, CallbackDelegate<AccountEnquiryResult> callback, FailoverDelegate failover)
		{
			this.client.RequestWithLoading("/account/enquiryaccountbyid", targetUserID, callback, failover);
		}

		public void EnquiryAccount(string targetUserName, CallbackDelegate<AccountEnquiryResult> callback, FailoverDelegate failover)
		{
			this.client.RequestWithLoading("/account/enquiryaccountbyname", targetUserName, callback, failover);
		}

        public void TakeDailyReceiptProduct(int productIndex, CallbackDelegate<DailyReceiptProductServiceInfo> callback)
        {
            // The type arguments are written out, so the request is sent as
            // TakeDailyReceiptProductRequestInfo and answered with DailyReceiptProductServiceInfo.
            this.client.Request<TakeDailyReceiptProductRequestInfo, DailyReceiptProductServiceInfo>(
                "/account/takedailyreceiptproduct",
                new TakeDailyReceiptProductRequestInfo() { ProductIndex = productIndex },
                callback);
        }

        public void ChangeLanguage(LanguageType language, CallbackDelegate callback)
        {  
            // Only the LanguageType value is sent, and no failover handler is passed.
            this.client.Request("/account/updatelanguage", language, callback);
        }

        public void EnquiryAccountByAccountID(string accountID, CallbackDelegate<string> callback)
        { 
            // Although it shares the Enquiry prefix, this call returns a plain string rather than
            // an AccountEnquiryResult.
            this.client.RequestWithLoading("/account/enquiryaccountbyaccountid", accountID, callback);
        }

        public void LinkAccount(AccountLinkRequestInfo requestInfo, CallbackDelegate callback)
        {
            // The caller builds the AccountLinkRequestInfo, and it is forwarded unchanged.
            this.client.RequestWithLoading("/account/linkaccount", requestInfo, callback);
        }
        #endregion actions
    }  // class Account
} // namespace Inn.Client.Network.Services
