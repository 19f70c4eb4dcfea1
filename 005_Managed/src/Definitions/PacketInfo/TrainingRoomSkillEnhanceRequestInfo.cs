namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomSkillEnhanceRequest
    /// Direction : Client to Server
    /// Note : 강화소 스킬 강화 요청
    /// </summary>
    public class TrainingRoomSkillEnhanceRequestInfo
    {
        public long HeroId;
        /// <summary>
        /// Two hero IDs: the hero being enhanced and the hero being consumed.
        /// </summary>
        public long ConsumedHeroId;
    }
}
