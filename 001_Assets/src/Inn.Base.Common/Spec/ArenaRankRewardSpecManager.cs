/*
 * Answers arena reward questions from two loaded lists: ranking rewards, matched by rank or by
 * rank share of the total, and point rewards, matched by score thresholds. Each method fetches its
 * list from the loader on every call. The ranking neighbour methods follow loader order, while the
 * two score search methods first sort by Point, highest first.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;

namespace Inn.Base.Common.Spec
{
    public class ArenaRankRewardSpecManager
    {
        private ISpecLoader<RankingRewardData> RankingRewardData;
        private ISpecLoader<PointRewardData> PointRewardData;

        public ArenaRankRewardSpecManager(ISpecLoader<RankingRewardData> rankingRewardData, ISpecLoader<PointRewardData> pointRewardData)
        {
            this.RankingRewardData = rankingRewardData;
            this.PointRewardData = pointRewardData;
        }

        public RankingRewardData[] GetAllRankingReward()
        {
            return this.RankingRewardData.GetAllSpecList().ToArray();
        }

        public PointRewardData[] GetAllScoreReward()
        {
            return this.PointRewardData.GetAllSpecList().ToArray();
        }

        public RankingRewardData TryGetRewardFromRank(long rank, long total)
        {
            var tBlist = this.RankingRewardData.GetAllSpecList();
            float percentileInThousands = 0;
            // Returns null for a negative rank or a zero total, which also keeps the division
            // below away from zero.
            if (rank < 0 || total == 0)
                return null;
            if (total != 0)
            {
                // Scales rank to parts of 10000 of total, so rank 50 of 1000 gives 500. The first
                // entry whose Ranking reaches that value wins. Last-type entries compare Ranking
                // with rank + 1 instead.
                percentileInThousands = ((float)rank / (float)total) * 10000;
                foreach (var tB in tBlist)
                {
                    if (tB.RankType == RankingRewardDataRankType.Last)
                    {
                        if (tB.Ranking >= rank + 1)
                            return tB;
                    }
                    else
                    {
                        if (tB.Ranking >= percentileInThousands)
                            return tB;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the entry right after data in loader order, or null when data is the last entry
        /// or absent.
        /// </summary>
        public RankingRewardData TryGetPrevRankingData(RankingRewardData data)
        {
            bool found = false;
            var tBlist = this.RankingRewardData.GetAllSpecList();
            foreach (var tB in tBlist)
            {
                if (found == true)
                    return tB;
                if (tB == data)
                    found = true;
            }
            return null;
        }

        /// <summary>
        /// Returns the entry right before data, or null when data is first or absent.
        /// </summary>
        public PointRewardData TryGetPrevScoreData(PointRewardData data)
        {
            PointRewardData foundData = null;
            var tBlist = this.PointRewardData.GetAllSpecList();
            foreach (var tB in tBlist)
            {
                if (tB == data)
                    return foundData;
                foundData = tB;
            }
            return null;
        }

        public RankingRewardData TryGetNextRankingData(RankingRewardData data, long total)
        {
            RankingRewardData foundData = null;
            var tBlist = this.RankingRewardData.GetAllSpecList();
            if (data == null)
            {
                // With no current entry, this uses rank total out of total + 1, so total 99 gives
                // 9900.
                return TryGetRewardFromRank(total, total + 1);
            }
            foreach (var tB in tBlist)
            {
                if (tB == data)
                    return foundData;
                foundData = tB;
            }
            return null;
        }

        public PointRewardData TryGetNextScoreData(PointRewardData data)
        {
            var tBlist = this.PointRewardData.GetAllSpecList();
            tBlist.Sort((a, b) =>
            {
                return b.Point.CompareTo(a.Point);
            });
            if (data == null)
            {
                // Null data gives the lowest-point entry. An empty list makes the index -1 and
                // throws.
                return tBlist[tBlist.Count - 1];
            }
            for (var i = 0; i < tBlist.Count; ++i)
            {
                // With Points 300, 200, 100 and data at 150, index 2 matches and 200 is returned.
                // Data at 300 or more, or below 100, gives null.
                if (tBlist[i].Point <= data.Point)
                {
                    return i > 0 ? tBlist[i - 1] : null;
                }
            }
            return null;
        }

        public PointRewardData TryGetRewardFromScore(int score)
        {
            var tBlist = this.PointRewardData.GetAllSpecList();
            tBlist.Sort((a, b) =>
            {
                return b.Point.CompareTo(a.Point);
            });
            for (var i = 0; i < tBlist.Count; ++i)
            {
                // A score of 250 over Points 300, 200, 100 gives the 200 entry, and a score of 50
                // gives null.
                if (tBlist[i].Point <= score)
                {
                    return tBlist[i];
                }
            }
            return null;
        }
    }
}
