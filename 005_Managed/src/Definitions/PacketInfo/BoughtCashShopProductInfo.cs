/*
 * Carries a cash shop purchase result back to the client: what currency and amount were spent, any
 * free purchase used, what was received, heroes and equipment from a gacha draw, refreshed stamina
 * with its next update time, and per-product package purchase times.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

using Inn.Network.API.Definitions.Types;
using Server.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : BoughtCashShopProductInfo
    /// Direction : Server to Client
    /// Note : 캐시 상점 구매 내역
    /// </summary>
    public class BoughtCashShopProductInfo
    {
        public CostType UsedType;
        public int UsedAmount;
        public FreePurchaseHistoryInfo UsedFreePurchase;
        public CostType ReceivedType;
        public int ReceivedAmount;

        /// <summary>
        /// Gacha results are arrays rather than lists, so the receiver reads a fixed set of new
        /// heroes and items.
        /// </summary>
        public HeroInfo[] NewHeroFromGacha;
        public ItemInfo[] NewEquipFromGacha;

        public int Stamina;
        public UTCDateTime NextStaminaUpdateTime;

        public Dictionary<int, UTCDateTime> PackageProductPurchaseTime;

        public int FirstReceivedAmount;
        /// <summary>
        /// These two times match the pair that DailyReceiptProductServiceInfo holds for a
        /// daily-receipt product.
        /// </summary>
        public UTCDateTime ServiceEndTime;
        public UTCDateTime NextReceiveTime;
    }
}
