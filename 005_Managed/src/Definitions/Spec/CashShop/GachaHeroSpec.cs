namespace Inn.Network.API.Definitions.Spec
{
    //-----------------------------------------------------------------
    // 영웅 뽑기
    //-----------------------------------------------------------------
    public class GachaHeroSpec
    {
        public int HeroGachaID;				// 영웅 뽑기에 대한 아이디
        /// <summary>
        /// Integer values; nothing here requires the two to add up to any total.
        /// </summary>
        public int NormalGachaFrequency;	// 일반 뽑기 확률
        public int EventGachaFrequency;     // 이벤트 뽑기 확률
    }
}
