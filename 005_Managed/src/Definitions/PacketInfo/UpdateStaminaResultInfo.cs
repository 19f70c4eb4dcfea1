/*
 * Stamina update result: the new stamina value, its next UTC update time, and the cost type and
 * amount paid for it.
 */
using gartaVel.Engine.Time;

using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class UpdateStaminaResultInfo
    {
        private int stamina;
        private UTCDateTime nextUpdateTime;
        /// <summary>
        /// The cost type and amount only make sense as a pair, as in other CostType and amount
        /// fields.
        /// </summary>
        private CostType purchasedCostType;
        private int purchasedAmount;

        public int Stamina { get => stamina; set => stamina = value; }
        public UTCDateTime NextUpdateTime { get => nextUpdateTime; set => nextUpdateTime = value; }
        public CostType PurchasedCostType { get => purchasedCostType; set => purchasedCostType = value; }
        public int PurchasedAmount { get => purchasedAmount; set => purchasedAmount = value; }
    }
}
