namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomSkillEnhancePermitPacket
    /// Direction : Server to Client
    /// Note : 강화소 스킬 강화 허가
    /// </summary>
    public class TrainingRoomSkillEnhancePermitInfo
    {
        /// <summary>
        /// Sends the full SkillInfo together with the cost.
        /// </summary>
        public SkillInfo SkillInfo;
        public int Cost;
    }
}
