/*
 * Does the same work as ArenaRankRewardSpecManager for the honor arena. Ranking rows are picked by
 * rank or by rank share of the total, and point rows by the highest score threshold reached.
 * Neighbour lookups step through the lists. Every call fetches its list from the loader again, and
 * only the two score search methods sort it, by Point descending.
 */
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;

namespace Inn.Base.Common.Spec
{
    public class HonorArenaRankRewardSpecManager
    {
        private ISpecLoader<HonorArenaRankingRewardSpec> HonorArenaRankingRewardSpec;
        private ISpecLoader<HonorArenaPointRewardSpec> HonorArenaPointRewardSpec;

        public HonorArenaRankRewardSpecManager(ISpecLoader<HonorArenaRankingRewardSpec> rankingRewardData, ISpecLoader<HonorArenaPointRewardSpec> pointRewardData)
        {
            this.HonorArenaRankingRewardSpec = rankingRewardData;
            this.HonorArenaPointRewardSpec = pointRewardData;
        }

        public HonorArenaRankingRewardSpec[] GetAllRankingReward()
        {
            return this.HonorArenaRankingRewardSpec.GetAllSpecList().ToArray();
        }

        public HonorArenaPointRewardSpec[] GetAllScoreReward()
        {
            return this.HonorArenaPointRewardSpec.GetAllSpecList().ToArray();
        }

        public HonorArenaRankingRewardSpec TryGetRewardFromRank(long rank, long total)
        {
            var tBlist = this.HonorArenaRankingRewardSpec.GetAllSpecList();
            float percentileInThousands = 0;
            // A negative rank or a zero total returns null before any division.
            if (rank < 0 || total == 0)
                return null;
            if (total != 0)
            {
                // Rank 5 of 200 gives 250 parts of 10000, and the first row in loader order with
                // Ranking at or above that is returned. Last-type rows instead need Ranking of at
                // least rank + 1, here 6.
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
        /// Returns the row after data in loader order, or null if data is the final row or never
        /// matched.
        /// </summary>
        public HonorArenaRankingRewardSpec TryGetPrevRankingData(HonorArenaRankingRewardSpec data)
        {
            bool found = false;
            var tBlist = this.HonorArenaRankingRewardSpec.GetAllSpecList();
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
        /// foundData trails one row behind, so the row before data comes back. If data is first or
        /// absent, the result is null.
        /// </summary>
        public HonorArenaPointRewardSpec TryGetPrevScoreData(HonorArenaPointRewardSpec data)
        {
            HonorArenaPointRewardSpec foundData = null;
            var tBlist = this.HonorArenaPointRewardSpec.GetAllSpecList();
            foreach (var tB in tBlist)
            {
                if (tB == data)
                    return foundData;
                foundData = tB;
            }
            return null;
        }

        public HonorArenaRankingRewardSpec TryGetNextRankingData(HonorArenaRankingRewardSpec data, long total)
        {
            HonorArenaRankingRewardSpec foundData = null;
            var tBlist = this.HonorArenaRankingRewardSpec.GetAllSpecList();
            if (data == null)
            {
                // Without a current row, this looks up rank total among total + 1, so total 199
                // gives 9950.
                return TryGetRewardFromRank(total, total + 1);
            }
            // Uses the same trailing walk as TryGetPrevScoreData, over the ranking rows.
            foreach (var tB in tBlist)
            {
                if (tB == data)
                    return foundData;
                foundData = tB;
            }
            return null;
        }

        public HonorArenaPointRewardSpec TryGetNextScoreData(HonorArenaPointRewardSpec data)
        {
            var tBlist = this.HonorArenaPointRewardSpec.GetAllSpecList();
            tBlist.Sort((a, b) =>
            {
                return b.Point.CompareTo(a.Point);
            });
            if (data == null)
            {
                // Null data picks the smallest Point after the sort. At least one row is required,
                // since index -1 throws.
                return tBlist[tBlist.Count - 1];
            }
            for (var i = 0; i < tBlist.Count; ++i)
            {
                // The row just before the first Point at or under data.Point is the next higher
                // threshold. With Points 500, 300, 100 and data at 300, this returns 500.
                if (tBlist[i].Point <= data.Point)
                {
                    return i > 0 ? tBlist[i - 1] : null;
                }
            }
            return null;
        }

        public HonorArenaPointRewardSpec TryGetRewardFromScore(int score)
        {
            var tBlist = this.HonorArenaPointRewardSpec.GetAllSpecList();
            tBlist.Sort((a, b) =>
            {
                return b.Point.CompareTo(a.Point);
            });
            for (var i = 0; i < tBlist.Count; ++i)
            {
                // Returns the highest threshold at or under score. With Points 500, 300, 100, a
                // score of 299 gives 100, and a score below 100 gives null.
                if (tBlist[i].Point <= score)
                {
                    return tBlist[i];
                }
            }
            return null;
        }
    }
}
