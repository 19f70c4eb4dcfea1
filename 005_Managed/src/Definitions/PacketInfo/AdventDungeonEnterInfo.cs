using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : AdventDungeonEnterRequest
	/// Direction : Client to Server
	/// </summary>
	public class AdventDungeonEnterInfo
	{
		/// <summary>
		/// Sent by the client, so a field change must match the server.
		/// </summary>
		public string TargetStageSpec;
		public List<long> PartyMembers;
        public bool IsUseTicket;
        public int HelpItemUniqueIndex;
    }
}
