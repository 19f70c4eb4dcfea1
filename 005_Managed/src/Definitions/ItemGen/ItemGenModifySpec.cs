/*
 * Holds one row of equipment modification data tied to a blacksmith level and rarity: gold cost,
 * running time, five material and quantity pairs, three fix costs, blacksmith points spent and
 * rewarded, and an unlock level range. Materials and FixCosts have no initializer, so they are
 * null until something assigns them.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenModifySpec
    {
        public int              BlacksmithLevel;
        public Rarity           Rarity;
        public int              Cost;
        public int              RunningTime;


        public int              Material1;
        public int              Quantity1;

        public int              Material2;
        public int              Quantity2;

        public int              Material3;
        public int              Quantity3;

        public int              Material4;
        public int              Quantity4;

        public int              Material5;
        public int              Quantity5;

        public int              FixCost1;
        public int              FixCost2;
        public int              FixCost3;

        public int              BlacksmithPoint;
        public int              RewardBlacksmithPoint;

        public int              UnlockLvMin;
        public int              UnlockLvMax;

        public List<KeyValuePair<int, int>>  Materials;
        public List<int>                FixCosts;
    }
}
