using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec
{
    public class AdventRewardSpec
    {
        public int RewardGroupID;                           // 보상 그룹 ID
        public int RewardID;                                // 보상 ID
        /// <summary>
        /// A long, so thresholds beyond the int range fit; each row pairs it with two typed
        /// rewards, each with a name and an icon.
        /// </summary>
        public long AchievePoint;                           // 달성 필요 포인트 

        public AdventRewardType RewardType1;                // 보상 타입 A
        public string Value1;                               // 아이템 이름 
        public string Value1Icon;                           // 아이템 Icon

        public AdventRewardType RewardType2;                // 보상 타입 B
        public string Value2;                               // 아이템 이름 
        public string Value2Icon;                           // 아이템 Icon
    }
}
