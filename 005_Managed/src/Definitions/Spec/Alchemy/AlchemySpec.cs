using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class AlchemySpec
    {
        public int UniqueID;                // ID
        public int AlchemyMakeLevel;		// 연금레벨
        public int RewardItemIndex;			// 보상 아이템
        /// <summary>
        /// Min and max reward counts are not checked against each other here.
        /// </summary>
        public int RewardItemMinCount;      // 보상 아이템
        public int RewardItemMaxCount;      // 보상 아이템
        public AlchemyItemType ItemType;    // 아이템 타입
        public int RunningTime;				// 소요시간
        public int RequireGold;				// 소비 골드
        public int Material1;				// 소비 Material
        public int Quantity1;				// 필요 개수
        public int Material2;				// 소비 Material
        public int Quantity2;				// 필요 개수
        public int Material3;				// 소비 Material
        public int Quantity3;				// 필요 개수
        public int Material4;				// 소비 Material
        public int Quantity4;				// 필요 개수
        public int Material5;				// 소비 Material
        public int Quantity5;				// 필요 개수
        public int AlchemyPoint;			// 연금술 포인트 소모값
        public int RewardAlchemyPoint;		// 보상 연금술 포인트

        /// <summary>
        /// These lists start empty, not null; nothing here fills them from the numbered fields or
        /// keeps their lengths equal.
        /// </summary>
        public List<int> MaterialId = new List< int> ();
        public List<int> Quantity = new List< int> ();
    }
}
