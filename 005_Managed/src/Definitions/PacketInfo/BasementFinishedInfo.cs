namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BasementFinishedInfo
    /// Direction : Server to Client
    /// Note : 지하실 완료 결과
    /// </summary>
    public class BasementFinishedInfo
    {
        public long newItemInstanceId;

        // Reward
        public bool giveStaminaReward;
        /// <summary>
        /// The soulstone reward comes as a flag plus a base item index.
        /// </summary>
        public bool giveSoulstoneReward;
        public int soulstoneBaseitemIndex;
    }
}
