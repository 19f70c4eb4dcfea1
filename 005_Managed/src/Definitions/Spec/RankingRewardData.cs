/*
 * A ranking reward row: rank type, a long ranking value, an icon and a gem reward.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class RankingRewardData
    {
        public RankingRewardDataRankType RankType;
        public long Ranking;
        public string RankIcon;
        public int GemReward;
    }
}
