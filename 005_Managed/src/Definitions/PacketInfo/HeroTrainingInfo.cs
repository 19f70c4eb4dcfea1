using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Times are UTCDateTime. Gold and stamina spent during training are kept apart.
    /// </summary>
    public class HeroTrainingInfo
    {
        public int ScareCrowIndex;
        public long TraineeId;

        public int TrainingRoomLevel;

        public UTCDateTime StartTime;
        public UTCDateTime FinishTime;

        /// <summary>
        /// 교육 중 시간가속에 소비한 재화 양
        /// </summary>
        public int UsedGold;
        /// <summary>
        /// 교육 중 시간가속에 소비한 재화 양
        /// </summary>
        public int UsedStamina;
    }
}
