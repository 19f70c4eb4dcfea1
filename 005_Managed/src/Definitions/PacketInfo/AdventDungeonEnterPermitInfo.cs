namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : AdventDungeonEnterPermitPacket
	/// Direction : Server to Client
	/// </summary>
	public class AdventDungeonEnterPermitInfo
	{
        /// <summary>
        /// PartyID is what later rebirth and return requests send back.
        /// </summary>
        public long PartyID;
        public int UsedAP;
        public int AdventPoint;
	}
}
