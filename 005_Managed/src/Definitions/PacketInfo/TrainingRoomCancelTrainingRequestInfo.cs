namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : TrainingRoomCancelTrainingRequest
	/// Direction : Client to Server
	/// </summary>
	public class TrainingRoomCancelTrainingRequestInfo
	{
		/// <summary>
		/// Training is addressed by hero ID alone, with no slot index.
		/// </summary>
		public long HeroId;
	}
}
