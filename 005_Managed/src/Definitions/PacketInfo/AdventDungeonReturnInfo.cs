using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : AdventDungeonReturnRequest
	/// Direction : Client to Server
	/// </summary>
	public class AdventDungeonReturnInfo
	{
		/// <summary>
		/// PartyID is the value returned in AdventDungeonEnterPermitInfo.
		/// </summary>
		public long PartyID;
		public List<long> PartyMembers;
	}
}
