/*
 * Holds peddler data that links a sender user to a store. PeddlerInfo carries the status, the
 * sender, the store, the start, end and arrival times, a dummy flag and the items.
 * PeddlerQueueInfo holds the same sender, store, time and dummy fields but has no status or items.
 * PeddlerItemInfo pairs one item with its price ratio and the buyer's user ID. All members are
 * plain get/set properties over private fields, with nothing keeping them consistent.
 */
using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Peddlers
{
    //-------------------------------------------------------
    // 보따리 상인
    //-------------------------------------------------------
    public class PeddlerInfo
    {
        //--------------------------------------
        // 필드
        //--------------------------------------
        private PeddlerStatus status;
        private long senderID;
        private string senderName;
        private long storeID;
        private UTCDateTime startTime;
        private UTCDateTime endTime;
        private UTCDateTime arriveTime;
        private PeddlerItemInfo[] itemList;
        private bool isDummy;

        //--------------------------------------
        // Property
        //--------------------------------------
        public PeddlerStatus Status { get { return status; } set { status = value; } }
        public long SenderID { get { return senderID; } set { senderID = value; } }
        public string SenderName { get { return senderName; } set { senderName = value; } }
        public long StoreID { get { return storeID; } set { storeID = value; } }
        public UTCDateTime StartTime { get { return startTime; } set { startTime = value; } }
        public UTCDateTime EndTime { get { return endTime; } set { endTime = value; } }
        public UTCDateTime ArriveTime { get { return arriveTime; } set { arriveTime = value; } }
        /// <summary>
        /// ItemList is an array, so adding items means assigning a new, longer array.
        /// </summary>
        public PeddlerItemInfo[] ItemList { get { return itemList; } set { itemList = value; } }
        public bool IsDummy { get { return isDummy; } set { isDummy = value; } }

        /// <summary>
        /// Builds a peddler in the Ready status for the given user and store, with
        /// default-constructed start and end times and an empty item array, so callers can iterate
        /// ItemList at once without a null check. ArriveTime keeps its field default and IsDummy
        /// stays false.
        /// </summary>
        public static PeddlerInfo CreateAndInitialize(long userID, string userName, long storeID)
        {
            PeddlerInfo info = new PeddlerInfo();
            info.Status = PeddlerStatus.Ready;
            info.StartTime = new UTCDateTime();
            info.EndTime = new UTCDateTime();
            info.SenderID = userID;
            info.SenderName = userName;
            info.StoreID = storeID;
            info.ItemList = new PeddlerItemInfo[0];
            return info;
        }
    }
    //-------------------------------------------------------
    // 큐 정보
    //-------------------------------------------------------
    public class PeddlerQueueInfo
    {
        //필드
        private long senderID;
        private string senderUserName;
        private long storeID;
        private UTCDateTime startTime;
        private UTCDateTime endTime;
        private UTCDateTime arriveTime;
        private bool isDummy;

        // 프로퍼티
        public long SenderID { get { return senderID; } set { senderID = value; } }
        /// <summary>
        /// This field matches SenderName in PeddlerInfo under a different name, so copying between
        /// the two classes must map it by hand.
        /// </summary>
        public string SenderUserName { get { return senderUserName; } set { senderUserName = value; } }
        public long StoreID { get { return storeID; } set { storeID = value; } }
        public UTCDateTime StartTime { get { return startTime; } set { startTime = value; } }
        public UTCDateTime EndTime { get { return endTime; } set { endTime = value; } }
        public UTCDateTime ArriveTime { get { return arriveTime; } set { arriveTime = value; } }
        public bool IsDummy { get { return isDummy; } set { isDummy = value; } }
    }
    //-------------------------------------------------------
    // 보따리 상인 아이템
    //-------------------------------------------------------
    public class PeddlerItemInfo
    {
        //--------------------------------------
        // 필드
        //--------------------------------------
        private ItemInfo item;
        private float priceRatio;               // 재고의 가격 비율 : 100% 재고개수에 따라서 이 값이 줄어든다. 
        private long purchasedUserID;           // 구매한 유저의 아이디 : 만약 deafult 0 이면, 재고가 남은것.

        //--------------------------------------
        // Property
        //--------------------------------------
        public ItemInfo Item { get { return item; } set { item = value; } }
        public float PriceRatio { get { return priceRatio; } set { priceRatio = value; } }
        public long PurchasedUserID { get { return purchasedUserID; } set { purchasedUserID = value; } }
    }
}
