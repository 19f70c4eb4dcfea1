/*
 * Honor shop prices: a hero price by grade and a rune price by rarity.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class HonorShopSpec
    {
        public HeroGrade HeroGrade;
        public int HeroPrice;
        public Rarity RuneRarity;
        public int RunePrice;
    }
}
