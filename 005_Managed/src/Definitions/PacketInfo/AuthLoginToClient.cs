using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : AuthLoginToClient
    /// Direction : Auth Server to Client
    /// </summary>
    public class AuthLoginToClient
    {
        public string AccountID;
        public int SessionIndex;

        /// <summary>
        /// The key and its timestamp travel together; the timestamp is UTC.
        /// </summary>
        public string apikey;
        public UTCDateTime apikey_timestamp;
    }
}
