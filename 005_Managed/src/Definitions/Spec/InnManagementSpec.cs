using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;


namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// 여관 운영의 스펙 테이블
    /// </summary>   
    public class InnManagementSpec
    {
        // 인덱스 & 정렬 순서
        public int                  UniqueID;                   // 강화 파일에 대한 인덱스
        /// <summary>
        /// Sorting key only. UniqueID is the lookup index.
        /// </summary>
        public int                  SortIndex;                  // 레벨의 정렬 순서

        // 시설 레벨
        public int                  PlayerLevelToAppear;    // 시설 출현시 필요한 주인 레벨    //등장 가능한 플레이어 레벨
        public int                  Class;
        public LevelType            FloorLevelType;         // Item Create Site.     //층타입
        public int                  MaxPeopleCount;         // Max Member Count          //방마다 Max인원

        // 강화 비용
        public int                  ReinforceGoldCost;
        /// <summary>
        /// Seconds, per the suffix. Other tables use RunningTime with no unit in the name.
        /// </summary>
        public int                  ReinforceTimeSec;

        // 강화 아이템
        public int                  MaterialItemIndex1;
        public int                  MaterialItemAmount1;

        /// <summary>
        /// Four index and amount pairs. Unlike RestaurantSpec, this class has no list form of them.
        /// </summary>
        public int                  MaterialItemIndex2;
        public int                  MaterialItemAmount2;

        public int                  MaterialItemIndex3;
        public int                  MaterialItemAmount3;

        public int                  MaterialItemIndex4;
        public int                  MaterialItemAmount4;

        // 강화 텍스트
        public string               ClassNameId;

        /// <summary>
        /// Each text id comes with a FloorInfoDataType field that has the same suffix.
        /// </summary>
        public string               NextLevelStrUniqueName;
        public FloorInfoDataType    NextLevelStrDataType;
        
        public string               FloorInfoStrUniqueName1;
        public FloorInfoDataType    FloorInfoStrDataType1;
        
        public string               FloorInfoStrUniqueName2;
        public FloorInfoDataType    FloorInfoStrDataType2;

        public string               RewardString;

        /// <summary>
        /// A point and a reward point, the same pattern as CookPoint and RewardCookPoint in
        /// RestaurantSpec.
        /// </summary>
        public int                  BuildPoint;
        public int                  RewardBuildPoint;
    }
}
