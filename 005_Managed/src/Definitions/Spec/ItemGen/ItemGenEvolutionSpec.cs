/*
 * Evolution cost for a rarity and item sub-category: gold plus one material item and its quantity.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.ItemGen
{
    public class ItemGenEvolutionSpec
    {
        public Rarity           Rarity;
        public ItemSubCategory  ItemSubCategory;
        public int              GoldCost;
        public int              Material;
        public int              Quantity;
    }
}
