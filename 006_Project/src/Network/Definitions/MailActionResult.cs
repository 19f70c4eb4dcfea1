/*
 * Pairs a mail action's type and mail ID with its raw JSON result, which GetResult<T> parses into
 * the requested type again on every call.
 */
using Inn.Network.API.Definitions.Types;
using LitJson;

namespace Inn.Client.Network.Definitions
{
    public class MailActionResult
    {
        public MailActionTypes ActionType { get; set; }
        public long MailID { get; set; }
        public JsonData Result { get; set; }

        public T GetResult<T>()
        {
            return gartaVel.Engine.Serialize.JsonSerializer.ParseJsonData<T>(Result);
        }
    }
}
