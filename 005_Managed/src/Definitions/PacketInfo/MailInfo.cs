/*
 * Read-only view of one mail: id, sender, type string, send and expiry times, and string
 * parameters keyed by name.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class MailInfoViewOnly
    {
        public long ID { get; set; }
        
        public string SenderName { get; set; }
        
        public string MailType { get; set; }
        
        public UTCDateTime SendTime { get; set; }
        
        public UTCDateTime ExpireTime { get; set; }
        
        public Dictionary<string, string> Parameters { get; set; }
    }
}
