/*
 * A hero personality row: a description text id plus gambling and shop gold figures.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class HeroPersonalitySpec
    {
        public string UniqueName;
        public string UiDescId;
        public int GamblingGold;
        public int ShopMaxGold;
        public int ShopMaxValue;
    }

    
}
