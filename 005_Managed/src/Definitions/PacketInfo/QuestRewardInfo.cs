using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class QuestRewardInfo
    {

        /// <summary>
        /// 지급된 Reward Item 타입에 따라 둘 중 하나만 Not Null.
        /// </summary>
        public CostType RewardType;

        /// <summary>
        /// Read this together with RewardType. RewardItem and RewardHero both start null.
        /// </summary>
        public int RewardAmount;
        
        public ItemInfo RewardItem;

        public HeroInfo RewardHero;
    }
}
