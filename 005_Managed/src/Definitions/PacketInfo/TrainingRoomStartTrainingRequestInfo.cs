namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : TrainingRoomStartTrainingRequest
	/// Direction : Client to Server
	/// </summary>
	public class TrainingRoomStartTrainingRequestInfo
	{
		/// <summary>
		/// SacreCrowIndex is sent with the hero ID to start training.
		/// </summary>
		public int SacreCrowIndex;
		public long HeroId;
	}
}
