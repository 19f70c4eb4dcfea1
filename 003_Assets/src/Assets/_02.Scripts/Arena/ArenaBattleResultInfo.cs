/*
 * Holds the figures shown in an arena result popup: the win flag, score and rank with their
 * changes, and per-hero battle analysis for both sides.
 */
using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.Arena
{
	public class ArenaBattleResultInfo
	{
        public bool IsVictory { get; set; }

		public int CurrentScore { get; set; }
		public int ScoreDelta { get; set; }

        public long PrevRank { get; set; }
        public long CurrentRank { get; set; }

        public ArenaBattleAnalysisInfo[] EnemyBattleAnalysis { get; set; }
        public ArenaBattleAnalysisInfo[] MyBattleAnalysis { get; set; }

        public long RankDelta { get; set; }
	}
}
