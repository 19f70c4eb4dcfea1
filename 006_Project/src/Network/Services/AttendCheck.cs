/*
 * Wraps the two attendance endpoints through the helper taken from the RawClient. UpdateAndGet
 * delivers an AttendInfo through its callback, while TrySendRewardMail reports only completion.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;

namespace Inn.Client.Network.Services
{
    public class AttendCheck
    {
        #region field references
        RawClient rawClient;
        RawClientRequestHelper client;
        #endregion field references

        #region initialization
        public AttendCheck(RawClient rawClient)
        {
            this.rawClient = rawClient;
            this.client = rawClient.RequestHelper;
        }
        #endregion initialization

        #region actions
        public void UpdateAndGet(CallbackDelegate<AttendInfo> callback)
        { 
            this.client.RequestWithLoading("/attendcheck/updateandget", callback);
        }

        public void TrySendRewardMail(CallbackDelegate callback)
        { 
            // An empty object is sent as the body, so this uses the overload that takes a request
            // value even though there is nothing to send, unlike UpdateAndGet's path-only call.
            this.client.RequestWithLoading("/attendcheck/trysendrewardmail", new object(), callback);
        }
        #endregion actions
    } // class AttendCheck
} // namespace Inn.Client.Network.Services
