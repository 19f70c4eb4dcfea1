namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : WeeklyDungeonEnterPermitPacket
    /// Direction : Server to Client
    /// </summary>
    public class WeeklyDungeonEnterPermitInfo
    {
        /// <summary>
        /// PartyID is what the weekly rebirth and return requests send back.
        /// </summary>
        public long PartyID;
    }
}
