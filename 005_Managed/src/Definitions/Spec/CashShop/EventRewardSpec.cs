/*
 * Event reward row that links an event type and a condition type and count to a reward of a given
 * cost type and amount. The item and hero fields describe the reward when it is an item or a hero.
 */
namespace Inn.Network.API.Definitions.Spec
{
    //-------------------------------------------
    // 이벤트 보상 명세 정보
    //-------------------------------------------
    public class EventRewardSpec
    {
        public int UniqueIndex;
        public LimitedEventType EventType;
        public int ConditionCount;
        public EventRewardConditionType ConditionType;
        public Types.CostType RewardType;
        public int RewardAmount;
        public Definitions.ItemGen.ItemSubCategory RewardItemSubCategory;
        public Types.Rarity RewardItemRarity;
        public Types.HeroGrade RewardHeroGrade;
        public bool RewardHonorHero;
        public string UiConditionID;
        public string RewardSpriteName;
        public string RewardTextureName;
    }
}
