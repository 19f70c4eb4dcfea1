namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomEvolutionRequest
    /// Direction : Client to Server
    /// Note : 강화소 진화 요청
    /// </summary>
    public class TrainingRoomEvolutionRequestInfo
    {
        /// <summary>
        /// Only the hero ID; the request lists no materials.
        /// </summary>
        public long HeroId;
    }
}
