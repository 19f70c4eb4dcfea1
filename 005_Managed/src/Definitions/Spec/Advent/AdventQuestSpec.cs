using System;
using System.Collections.Generic;

using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// baseSpec and rareSpec are null until assigned; nothing here requires either one, whatever
    /// RequestType says.
    /// </summary>
    public class AdventQuestSpec
    {
        public int QuestGroupID;                        // 퀘스트 그룹ID
        public int QuestID;                             // 퀘스트ID
        public string UiTitleID;                        // 퀘스트 타이틀명 String Key
        public string UiNameID;                         // 퀘스트 개별 String Key
        public string RequestDescriptionID;             // 코린의 의뢰 내용 String Key
        public AdventQuestType RequestType;             // 의뢰 타입 (기본/레어)
        public int RequestTypeBase;                     // 타입 기본값
        public int RequestTypeRare;                     // 타입 레어값
        public bool Repeat;                             // 반복설정 (신규가 매회 재시작/ 완료);
        public int DropSetId;                           // 기본 의뢰 달성 보상 DropsetId
        public int FirstFinishRewardGem;                // 레어 의뢰 최초 달성 시 젬 보상 

        public AdventBaseQuestSpec baseSpec;
        public AdventRareQuestSpec rareSpec;
    }

    public class AdventBaseQuestSpec
    {
        ////////////////////////////////////////////////////////////////////
        // 기본 퀘스트 데이터
        ////////////////////////////////////////////////////////////////////
        public int UniqueID;                            // ID

        /// <summary>
        /// Slot N is read as ItemID_0N, Num_0N and ShortCut_0N together; the five slots are fixed
        /// columns.
        /// </summary>
        public int ItemID_01;                           // 기본 아이템 ID
        public int Num_01;                              // 기본 아이템 요구 갯수
        /// <summary>
        /// Only 1 and 2 are given a meaning; 0 is the unset default.
        /// </summary>
        public int ShortCut_01;                         // 요구 아이템 바로가기 (1:유적상점 2:매물시장)

        public int ItemID_02;                           // 기본 아이템 ID
        public int Num_02;                              // 기본 아이템 요구 갯수
        public int ShortCut_02;                         // 요구 아이템 바로가기 (1:유적상점 2:매물시장)

        public int ItemID_03;                           // 기본 아이템 ID
        public int Num_03;                              // 기본 아이템 요구 갯수
        public int ShortCut_03;                         // 요구 아이템 바로가기 (1:유적상점 2:매물시장)

        public int ItemID_04;                           // 기본 아이템 ID
        public int Num_04;                              // 기본 아이템 요구 갯수
        public int ShortCut_04;                         // 요구 아이템 바로가기 (1:유적상점 2:매물시장)

        public int ItemID_05;                           // 기본 아이템 ID
        public int Num_05;                              // 기본 아이템 요구 갯수
        public int ShortCut_05;                         // 요구 아이템 바로가기 (1:유적상점 2:매물시장)

        /// <summary>
        /// Lists of the same slot data; they start null, and nothing here keeps them in step with
        /// the numbered fields or keeps their lengths equal.
        /// </summary>
        public List<int> ItemID;
        public List<int> Num;
        public List<int> ShortCut;
    }

    public class AdventRareQuestSpec
    {
        ////////////////////////////////////////////////////////////////////
        // 레어 퀘스트 데이터
        ////////////////////////////////////////////////////////////////////
        public int UniqueID;                                // ID

        public AdventRareQuestPlayType PlayType;            // 달성 방식
        public AdventRareQuestMissionType MissionType;      // 달성방식에 따른 달성 대상 갯수 A타입 인덱스
        public string MissionTarget;                        // 달성 대상명 StirngKey

        /// <summary>
        /// Stored as given; no lower bound is checked, so 0 is accepted.
        /// </summary>
        public int ClearConditionNum;                       // 달성 조건 갯수
        public string ClearConditionDesc;                   // 조건 해설 StringKey
    }

}
