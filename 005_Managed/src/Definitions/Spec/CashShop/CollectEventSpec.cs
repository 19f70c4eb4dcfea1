using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class CollectEventSpec
    {
        public int UniqueID;                            // 유니크 ID
        public int CollectItemID_01;                    // 회수 대상 아이템 ID
        public int Count_01;                            // 회수 대상 아이템 갯수
        public int CollectItemID_02;                    // 회수 대상 아이템 ID
        public int Count_02;                            // 회수 대상 아이템 갯수
        public int CollectItemID_03;                    // 회수 대상 아이템 ID
        public int Count_03;                            // 회수 대상 아이템 갯수
        public int RewardID;                            // 보상에 대한 아이디
        public bool Repeat;                             // 반복 수령 여부

        /// <summary>
        /// Both start null; nothing here builds them from the numbered pairs or keeps them in step.
        /// </summary>
        public List<int> CollectItemIndexs;
        /// <summary>
        /// Keyed by item ID, so the same ID in two slots cannot hold two counts.
        /// </summary>
        public Dictionary<int, int> CollectItemCounts; 
    }

    public class CollectEventRewardSpec
    {
        /// <summary>
        /// Same name and type as CollectEventSpec.RewardID.
        /// </summary>
        public int RewardID;                            // 보상에 대한 아이디

        public Types.CostType RewardType;               // 재화 타입
        public int RewardAmount;                        // 수량

        /// <summary>
        /// Nothing here ties these item and hero fields to RewardType.
        /// </summary>
        public Definitions.ItemGen.ItemCategory RewardItemCategory; // 보상이 아이템일 경우 아이템 카테고리
        public Definitions.ItemGen.ItemSubCategory RewardItemSubCategory;// 보상이 아이템일 경우 아이템 서브 카테고리
        public Types.Rarity RewardItemRarity;           // 보상이 아이템일 경우 등급
        public Types.HeroGrade RewardHeroGrade;         // 보상이 영웅일 경우 등급
        public bool RewardHonorHero;                    // 보상이 영웅일 경우 명예의 전당 여부

        public string RewardSpriteName;                 // 보상 이미지: A Sprite Name
        public string RewardTextureName;                // 보상 배경: Texture Name
    }
}
