/*
 * Maps a point value to a rank icon and an honor point reward.
 */
namespace Inn.Network.API.Definitions.Spec
{
    public class HonorArenaPointRewardSpec
    {
        public int Point;
        public string RankIcon;
        public int HonorPointReward;
    }
}
