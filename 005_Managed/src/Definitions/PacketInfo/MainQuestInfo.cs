using gartaVel.Engine.Time;
using System;
using System.Collections.Generic;

using Inn.Network.API.Definitions.Spec;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : QuestInfo
    /// Direction : Server to Client
    /// Note : 메인 퀘스트 진행상황 정보
    /// </summary>
    public class MainQuestInfo
    {
        public int CurrentQuestIndex;   // 현재 퀘스트 진행 상황
        public long CurrentInstanceID;
        public int CurrentProgress;     // 퀘스트 진행도
        public List<int> ClearedQuests; // 클리어한 퀘스트 목록
        /// <summary>
        /// Boolean here is the same type as the bool[] in MainQuestDialogStatusInfo.
        /// </summary>
        public Boolean[] DialogShown;
    }
    /// <summary>
    /// Packet : StartQuestInfo
    /// Direction : Client to Server
    /// Note : 퀘스트 시작 요청
    /// </summary>
    public class StartMainQuestInfo
    {
        public int QuestIndex;
        public PubRequestType QuestType;
        public int QuestRunningTime;
    }
    /// <summary>
    /// Packet : StartQuestInfo
    /// Direction : Server to Client
    /// Note : 퀘스트 시작 요청 결과
    /// </summary>
    public class StartMainQuestResultInfo
    {
        public long InstanceID;
        /// <summary>
        /// A long key paired with an int value; KeyValuePair is a struct, so it is never null.
        /// </summary>
        public KeyValuePair<long, int> NewFloorInfo;

    }

    /// <summary>
    /// Packet : ClearQuestInfo
    /// Direction : Client to Server
    /// Note : 퀘스트 클리어 요청
    /// </summary>
    public class ClearMainQuestInfo
    {
        /// <summary>
        /// InstanceID is the one returned in StartMainQuestResultInfo.
        /// </summary>
        public long InstanceID;
    }
    /// <summary>
    /// Packet : ClearQuestInfo
    /// Direction : Server to Client
    /// Note : 퀘스트 클리어 요청 결과
    /// </summary>
    public class ClearMainQuestResultInfo
    {
        /// <summary>
        /// Rewards are keyed by CostType, so each currency appears at most once.
        /// </summary>
        public Dictionary<Types.CostType, int> RewardMoneys;
        public List<ItemInfo> RewardItems;
        public HeroInfo RewardHero;
        public KeyValuePair<long, int> NewFloorInfo;
    }
    /// <summary>
    /// Packet : MainQuestDialogStatusInfo
    /// Direction : Server to Client
    /// </summary>
    public class MainQuestDialogStatusInfo
    {
        public bool[] DialogStatus;
    }
}
