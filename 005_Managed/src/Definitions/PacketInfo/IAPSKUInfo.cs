/*
 * Carries a count, an int-keyed table of SKU strings and a Google public key.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class IAPSKUInfo
    {
        public int Count;
        public Dictionary<int, string> SKU;
        public string GooglePublicKey;
    }
}
