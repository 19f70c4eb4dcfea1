using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : AdventDungeonReturnPermitPacket
	/// Direction : Server to Client
	/// </summary>
	public class AdventDungeonReturnPermitInfo
	{
		public long PartyID;
		public List<long> PartyMembers;

		/// <summary>
		/// Each total is a single value for the whole party, not per member.
		/// </summary>
		public int TotalHeroExp;
		public int TotalAccountExp;
		public int TotalGold;
		public int TotalAdventPoint;
	}
}
