using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Spec
{
    //-----------------------------------------------------------------
    // 장비 뽑기
    //-----------------------------------------------------------------
    public class GachaEquipSpec
    {
        public int EquipGachaID;			// 장비 뽑기에 대한 아이디
        /// <summary>
        /// Both are ints, and no required total is checked here.
        /// </summary>
        public int PremiumGachaFrequency;	// 프리미엄 가챠 확률
        public int CommonGachaFrequency;	// 일반 가챠  확률
    }

}
