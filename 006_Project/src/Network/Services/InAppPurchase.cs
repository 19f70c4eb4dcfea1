/*
 * Forwards store receipts for verification and fetches the SKU list. The Google and Apple methods
 * send the same IAPRequestInfo and yield the same IAPResponseInfo; only the endpoint differs.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class InAppPurchase
    {
        RawClientRequestHelper client;

        public InAppPurchase(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        public void VerifyGoogleReceipt(IAPRequestInfo requestInfo, CallbackDelegate<IAPResponseInfo> callback)
        {
            this.client.RequestWithLoading("/iap/verifygoogle", requestInfo, callback);
        }

        public void VerifyAppleReceipt(IAPRequestInfo requestInfo, CallbackDelegate<IAPResponseInfo> callback)
        {
            this.client.RequestWithLoading("/iap/verifyapple", requestInfo, callback);
        }

        public void GetAllSKUs(CallbackDelegate<IAPSKUInfo> callback)
        {
            // No body is sent, and all SKUs come back together in one IAPSKUInfo.
            this.client.RequestWithLoading("/iap/getsku", callback);
        }
    }
}
