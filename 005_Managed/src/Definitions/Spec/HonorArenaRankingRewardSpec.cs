/*
 * A ranking reward row: rank type, a long ranking value, an icon and honor points.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class HonorArenaRankingRewardSpec
    {
        public RankingRewardDataRankType RankType;
        public long Ranking;
        public string RankIcon;
        public int HonorPointReward;
    }
}
