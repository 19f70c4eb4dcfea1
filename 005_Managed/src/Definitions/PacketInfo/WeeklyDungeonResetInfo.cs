namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : WeeklyDungeonResetRequest
	/// Direction : Client to Server
	/// </summary>
	public class WeeklyDungeonResetInfo
	{		
		/// <summary>
		/// GemCount is the gem cost the client states for the reset.
		/// </summary>
		public int GemCount;
	}
}
