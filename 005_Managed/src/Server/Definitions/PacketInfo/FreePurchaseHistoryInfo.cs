/*
 * Free cash shop purchase record for one shop spec index: last and next purchase times and the
 * last interval in hours.
 */
using gartaVel.Engine.Time;

namespace Server.Definitions.PacketInfo
{
    public class FreePurchaseHistoryInfo
    {
        public int CashShopSpecIndex;
        public UTCDateTime LastPurchaseTime { get; set; }
        public UTCDateTime NextPurchaseTime { get; set; }
        public int LastIntervalHour { get; set; }
    }
}
