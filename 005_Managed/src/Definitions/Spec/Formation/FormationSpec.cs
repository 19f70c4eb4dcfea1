using System.Collections.Generic;

using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec
{
    public class FormationSpec
    {
        public int UniqueID;				// 고유 ID
		public string UIName;				// 진형 명칭
		public int GoldCost;				// 골드 소모
		public int Lv;						// 진형 레벨
		public int PositionNumber1;			// 포지션(전열)
		public int PositionNumber2;         // 포지션
		public int PositionNumber3;         // 포지션
		public int PositionNumber4;         // 포지션
		public int PositionNumber5;         // 포지션
		public int Passive1;				// 진형 스킬
		public int Passive2;				// 진형 스킬2

        /// <summary>
        /// Both lists start null, and nothing here keeps them in step with the numbered fields.
        /// </summary>
        public List<int> PositionNumbers;
        public List<int> PassiveSkillIDs;
    }
}
