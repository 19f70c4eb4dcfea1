/*
 * One restaurant recipe: make level, running time, gold cost, a reward item with a min and max
 * count, five material and quantity pairs, and cook points spent and rewarded.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// 여관 식당 레시피. (정식 오픈까지)
    /// </summary>
    public class RestaurantSpec
    {
        public int                  UniqueIndex;

        public int                  MakeLevel;
        public int                  RunningTime;
        public int                  RequireGold;

        public int                  RewardItemIndex     = 0;
        /// <summary>
        /// RewardItemMinCount and RewardItemMaxCount bound a count range; this class does not check
        /// their order.
        /// </summary>
        public int                  RewardItemMinCount  = 0;
        public int                  RewardItemMaxCount  = 0;

        public int                  Material1           = 0;
        public int                  Quantity1           = 0;
        public int                  Material2           = 0;
        public int                  Quantity2           = 0;
        public int                  Material3           = 0;
        public int                  Quantity3           = 0;
        public int                  Material4           = 0;
        public int                  Quantity4           = 0;
        public int                  Material5           = 0;
        public int                  Quantity5           = 0;

        public int                  CookPoint           = 0;
        public int                  RewardCookPoint     = 0;

        /// <summary>
        /// These lists start empty, so callers can add to them at once. Nothing in the class fills
        /// them from the numbered Material and Quantity fields.
        /// </summary>
        public List<int>            MaterialId          = new List<int>();
        public List<int>            Quantity            = new List<int>();
    }
}
