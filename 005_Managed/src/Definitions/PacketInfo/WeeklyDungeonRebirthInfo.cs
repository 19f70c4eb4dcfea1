namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : WeeklyDungeonRebirthRequest
	/// Direction : Client to Server
	/// </summary>
	public class WeeklyDungeonRebirthInfo
	{
		/// <summary>
		/// PartyID comes from WeeklyDungeonEnterPermitInfo.
		/// </summary>
		public long PartyID;
        public int UseGem;
	}
}
