namespace Inn.Network.API.Definitions.PacketInfo
{
	/// <summary>
	/// Packet : TrainingRoomCompleteTrainingRequest
	/// Direction : Client to Server
	/// </summary>
	public class TrainingRoomCompleteTrainingRequestInfo
	{
		public long HeroId;
        /// <summary>
        /// GemCost is the gem price the client states for completing training.
        /// </summary>
        public int GemCost;
	}
}
