/*
 * Sends HotkeyForTestInfo commands to a single endpoint through Request. There are two overloads:
 * one takes an optional callback with no result, and a generic one passes the response to the
 * callback as the caller's chosen T.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Client.Network.RawClients;


namespace Inn.Client.Network.Services
{
    public class Hotkey
    {
        RawClientRequestHelper client;

        public Hotkey(RawClient rawClient)
        {
            this.client = rawClient.RequestHelper;
        }

        
		public void Command(HotkeyForTestInfo requestInfo, CallbackDelegate callback = null)
        {
            this.client.Request("/hotkey", requestInfo, callback);
        }

        
        /// <summary>
        /// The caller's type argument T is what the response is delivered as; nothing here checks
        /// that it fits the command.
        /// </summary>
        public void Command<T>(HotkeyForTestInfo requestInfo, CallbackDelegate<T> callback)
        {
            this.client.Request("/hotkey", requestInfo, callback);
        }

    } // class Hotkey
} // namespace Inn.Client.Network.Services
