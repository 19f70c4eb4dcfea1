/*
 * Maps a point value to a rank icon and a gem reward.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class PointRewardData
    {
        public int Point;
        public string RankIcon;
        public int GemReward;
    }
}
