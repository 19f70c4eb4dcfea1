namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : AdventDungeonRebirthRequest
    /// Direction : Client to Server
    /// </summary>
    public class AdventDungeonRebirthInfo
    {
        /// <summary>
        /// PartyID is the one received in AdventDungeonEnterPermitInfo.
        /// </summary>
        public long PartyID;
        public int UseGem;
    }
}
