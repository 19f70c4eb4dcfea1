/*
 * Result record pairing a hero with an integer value and a ratio.
 */
namespace Assets._02.Scripts.Arena
{
    public class ArenaBattleAnalysisInfo
    {
        public HeroData Hero { get; set; }
        public int ResultValue { get; set; }
        public float ResultRatio { get; set; }
    }
}
