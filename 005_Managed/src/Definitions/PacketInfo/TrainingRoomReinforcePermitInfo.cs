namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : TrainingRoomReinforcePermitInfo
    /// Direction : Server to Client
    /// Note : 강화소 강화 허가
    /// </summary>
    public class TrainingRoomReinforcePermitInfo
    {
        /// <summary>
        /// Only the level and point are sent, not a full HeroInfo.
        /// </summary>
        public int Level;
        public int Point;
    }
}
