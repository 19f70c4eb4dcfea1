// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and the AppleTangle class its
// obfuscator generates: there is no Apple root certificate here, so no Apple receipt ever validates.
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class AppleInAppPurchaseReceipt
    {
        public string productID { get; internal set; }
    }

    public class AppleReceipt
    {
        public AppleInAppPurchaseReceipt[] inAppPurchaseReceipts { get; internal set; }
    }

    public class AppleValidator
    {
        public AppleValidator(byte[] appleRootCertificate)
        {
        }

        public AppleReceipt Validate(byte[] receiptData)
        {
            throw new NotSupportedException("No Apple receipt validates against the stand-in store.");
        }
    }
}
