using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Spec
{
    //------------------------------------------------------------
    // 영웅 강화 명세 정보
    //------------------------------------------------------------
    public class HeroReinforceSpec
    {
        public Types.HeroGrade HeroGrade;           // 영웅 성급
        public int ReinforceLv;						// 강화 레벨
        /// <summary>
        /// A required equipment reinforce value; no range is checked here.
        /// </summary>
        public int RequireValue;					// 요구 장비 강화치
    }
}
