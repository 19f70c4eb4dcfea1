/*
 * Bundles an API name, a data string, loading and response flags, and a header dictionary.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Types
{
    public class GameServerAPIInfo
    {
        public string APIName;
        public string Data;
        public bool Loading;
        public bool Response;
        public Dictionary<string, string> Headers;
    }
}
