using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Peddlers;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class PeddlerBuyerInfo
    {
        public long StoreID { get; set; }
        /// <summary>
        /// These are the products to buy from store StoreID. A repeated id is kept, since an array
        /// does not remove it.
        /// </summary>
        public long[] BuyItemList { get; set; }
    }

    public class PeddlerGetInfo
    {
        public long UserID { get; set; }
        public long StoreID { get; set; }
        /// <summary>
        /// IsDummy is carried with UserID and StoreID when a store is fetched.
        /// </summary>
        public bool IsDummy { get; set; }
    }

    public class VisitedPeddlerInfo
    {
        public long SenderUserId { get; set; }

        public string SenderUserName { get; set; }

        /// <summary>
        /// <see cref="PeddlerItemInfo.UniqueIndex"/>와 재고만 필요하기 때문에 중략.
        /// </summary>
        public PeddlerItemInfo[] SalesProducts { get; set; }

        public UTCDateTime ReturnTime { get; set; }

        public bool IsDummy { get; set; }
    }

    public class SentPeddlerInfo
    {
        /// <summary>
        /// Only the return time is held. Products come back later in ReturnedPeddlerInfo.
        /// </summary>
        public UTCDateTime ReturnTime;
    }
    
    public class ReturnedPeddlerInfo
    {
        public PeddlerItemInfo[] SalesProducts;
    }

    public class CurrentPeddlerStateInfo
    {
        /// <summary>
        /// 다음 방문자 템플릿 갱신 시간
        /// </summary>
        public UTCDateTime NextVisitedPeddlerRefreshTime;

        /// <summary>
        /// Key : StoreID, Value : VisitedPeddlerInfo 
        /// </summary>
        public Dictionary<long, VisitedPeddlerInfo> VisitedPeddlers;

        /// <summary>
        /// StoreID 리스트
        /// 본인이 보낸 행상인의 정보는 Mongo DB에 따로 보관되지 않는다.
        /// 행상인의 리턴 타임이 되었을 때 StoreID로 상점을 검색하면
        /// 행상인이 물건을 판 상태일 것이다.
        /// </summary>
        public Dictionary<long, SentPeddlerInfo> SentPeddlers;
    }

    /// <summary>
    /// This has the same first two members as CurrentPeddlerStateInfo, without SentPeddlers.
    /// </summary>
    public class NewVisitPeddlersInfo
    {
        /// <summary>
        /// 다음 방문자 템플릿 갱신 시간
        /// </summary>
        public UTCDateTime NextVisitedPeddlerRefreshTime;

        /// <summary>
        /// Key : StoreID, Value : VisitedPeddlerInfo 
        /// </summary>
        public Dictionary<long, VisitedPeddlerInfo> VisitedPeddlers;
    }

    public class LeavePeddlerInfo
    {
        /// <summary>
        /// 방문한 행상인 정보 중 StoreID
        /// </summary>
        public long StoreId;
    }

    public class BoughtVisitedPeddlerStoreProductsInfo
    {
        public ItemInfo[] BoughtProducts;
    }

    public class PeddlerSenderInfo
    {
        public long StoreID { get; set; }
        /// <summary>
        /// Each entry pairs one item instance with its selling price type.
        /// </summary>
        public RegisterItemInfo[] RegisterItems { get; set; }
    }    
}
