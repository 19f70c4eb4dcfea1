using gartaVel.Engine.Time;
using System.Collections.Generic;

using Inn.Network.API.Definitions.Spec;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : AvailablePubCommissionInfo
    /// Direction : Server to Client
    /// </summary>
    public class PubRequestInfo
    {
        public UTCDateTime NextFreeCommissionTime;                 // 다음 무료 갱신 가능시간
        public Dictionary<long, int> CurrentCommissionList;        // InstanceID / RequestSpecIndex
        /// <summary>
        /// The key repeats the InstanceID field of its own value.
        /// </summary>
        public Dictionary<long, PurchasedPubRequestInfo> PurchasedCommissionList;    //InstanceID / RequestSpecIndex / CurrentProgress
        /// <summary>
        /// Completed and canceled entries are instance IDs, the same key type as the dictionaries
        /// above.
        /// </summary>
        public List<long> CompletedCommissionList;
        public List<long> CanceledCommissionList;
        public List<int> ClearedUniqueRequests;
    }

    /// <summary>
    /// Value type of PurchasedCommissionList; RequestEndTime is UTC.
    /// </summary>
    public class PurchasedPubRequestInfo
    {
        public long InstanceID;
        public int RequestSpecIndex;
        public PubRequestType RequestType;
        public int CurrentProgress;
        public UTCDateTime RequestEndTime;
    }

    /// <summary>
    /// Packet : StartPubRequestInfo
    /// Direction : Client to Server
    /// Note : 의뢰 수락 요청
    /// </summary>
    public class StartPubRequestInfo
    {
        /// <summary>
        /// InstanceID, spec index and type together identify which offered commission to start.
        /// </summary>
        public long InstanceID;
        public int RequestSpecIndex;
        public PubRequestType RequestType;
        public int RequestRunningTime;
    }
    /// <summary>
    /// Packet : StartPubRequestInfo
    /// Direction : Server to Client
    /// Note : 의뢰 수락 요청 결과
    /// </summary>
    public class StartPubRequestResultInfo
    {
        public long InstanceID;
    }
    /// <summary>
    /// Packet : CompletePubRequestInfo
    /// Direction : Client to Server
    /// Note : 의뢰 완료 요청
    /// </summary>
    public class CompletePubRequestInfo
    {
        public long InstanceID;
    }
    /// <summary>
    /// Packet : CompletePubRequestInfo
    /// Direction : Server to Client
    /// Note : 의뢰 완료 요청 결과
    /// </summary>
    public class CompletePubRequestResultInfo
    {
        public Dictionary<Types.CostType, int> RewardMoneys;
        public List<ItemInfo> RewardItems;
        /// <summary>
        /// The next request is given as an instance ID and a spec index, the same pair
        /// CurrentCommissionList holds.
        /// </summary>
        public long NextRequestInstanceID;
        public int NextRequestSpecIndex;
    }
    /// <summary>
    /// Packet : UpdatePubEmergencyRequestInfo
    /// Direction : Client to Server
    /// Note : 긴급 의뢰 진행 확인
    /// </summary>
    public class UpdatePubEmergencyRequestInfo
    {
        /// <summary>
        /// CurrentProgress is the value the client reports for this instance.
        /// </summary>
        public long InstanceID;
        public int CurrentProgress;
    }
    /// <summary>
    /// Packet : RefreshPubRequestInfo
    /// Direction : Client to Server
    /// Note : 젬으로 의뢰 교체
    /// </summary>
    public class RefreshPubRequestInfo
    {
        /// <summary>
        /// UseGem is the gem cost the client states for the refresh.
        /// </summary>
        public int UseGem;
    }
    /// <summary>
    /// Packet : RefreshPubRequestResultInfo
    /// Direction : Server to Client
    /// Note : 젬으로 의뢰 교체 결과
    /// </summary>
    public class RefreshPubRequestResultInfo
    {
        /// <summary>
        /// The same map of InstanceID to spec index as CurrentCommissionList.
        /// </summary>
        public Dictionary<long, int> CommissionList;
        public UTCDateTime NextFreeCommissionTime;
    }
}
