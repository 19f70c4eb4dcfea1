namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : GuerrillaDungeonRebirthRequest
    /// Direction : Client to Server
    /// </summary>
    public class GuerrillaDungeonRebirthInfo
    {
        /// <summary>
        /// PartyID comes from GuerrillaDungeonEnterPermitInfo.
        /// </summary>
        public long PartyID;
        public int UseGem;
    }
}
