/*
 * Tracks a daily-receipt product by index, with its UTC service end time and next receive time
 * behind plain properties.
 */
using gartaVel.Engine.Time;

namespace Server.Definitions.PacketInfo
{
    public class DailyReceiptProductServiceInfo
    {
        public int ProductIndex;
        private UTCDateTime serviceEndTime;
        private UTCDateTime nextReceiveTime;

        public UTCDateTime ServiceEndTime { get => serviceEndTime; set => serviceEndTime = value; }
        public UTCDateTime NextReceiveTime { get => nextReceiveTime; set => nextReceiveTime = value; }
    }
}
