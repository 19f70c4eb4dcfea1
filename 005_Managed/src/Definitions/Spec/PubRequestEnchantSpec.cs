/*
 * Per pub level: the request gain cap, the special request gain, and extra gold, stamina, gem and
 * honor point amounts.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    /// <summary>
    /// 의뢰 강화 스펙
    /// </summary>   
    public class PubRequestEnchantSpec
    {
        public int      PubLevel;
        public int      RequestGainMax;
        public int      SpecialRequestGain;
        public int      AdditionalGold;
        public int      AdditionalStamina;
        public int      AdditionalGem;
        public int      AdditionalHonorPoint;
    }
}
