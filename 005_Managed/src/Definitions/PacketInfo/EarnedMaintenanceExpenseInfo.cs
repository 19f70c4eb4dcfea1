using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : EarnedMaintenanceExpense
    /// Direction : Server to Client
    /// Note : 운영필 획득 결과
    /// </summary>
    public class EarnedMaintenanceExpenseInfo
    {
        public int EarnedGoldAmount;
        /// <summary>
        /// NewGainTime is UTC, like the other time fields.
        /// </summary>
        public UTCDateTime NewGainTime;
    }
}
