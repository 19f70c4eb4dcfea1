namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonEnterPermitPacket
    /// Direction : Server to Client
    /// </summary>
    public class GuerrillaDungeonEnterPermitInfo
    {
        /// <summary>
        /// PartyID is what the rebirth and return requests send back.
        /// </summary>
        public long PartyID;
    }
}
