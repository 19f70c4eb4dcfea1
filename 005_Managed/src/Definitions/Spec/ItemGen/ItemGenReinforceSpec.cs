/*
 * A reinforcement row for a rarity, level and item category: gold cost and required experience.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.ItemGen
{
    public class ItemGenReinforceSpec
    {
        public Rarity       Rarity;
        public int          ReinforceLV;
        public int          GoldCost;
        public ItemCategory Category;

        public int          RequiredExp;
    }
}
