/*
 * Reward for one attendance day: its reward cost type and count, plus item rarity, subcategory,
 * hero grade and honor flag.
 */
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class AttendSpec
    {
        public int Day;
        public string UiName;
        public CostType RewardType;
        public int RewardCount;
        public Rarity RewardItemRarity;
        public ItemSubCategory RewardItemSubCategory;
        public HeroGrade RewardHeroGrade;
        public bool RewardHonorHero;
    }
}
