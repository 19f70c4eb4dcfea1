using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    //------------------------------------------------------------
    // 영웅 진화 명세 정보
    //------------------------------------------------------------
    public class HeroEvolutionSpec
    {
        public Types.HeroGrade HeroGrade;           // 영웅 성급
        public int EvolutionLevel;					// 진화레벨
        public Definitions.ItemGen.ClassType HeroClassType;		// 직업 타입
        public int Material1;						// 소비 Material
        public int Quantity1;						// 필요 개수
        public int Material2;						// 소비 Material
        public int Quantity2;						// 필요 개수
        public int Material3;						// 소비 Material
        public int Quantity3;						// 필요 개수
        public int Material4;						// 소비 Material
        public int Quantity4;						// 필요 개수
        public int Material5;						// 소비 Material
        public int Quantity5;						// 필요 개수
        public int GoldCost;						// 골드 소모

        /// <summary>
        /// Lists for the numbered material and quantity pairs; both start null, and nothing here
        /// keeps their lengths equal.
        /// </summary>
        public List<int> Materials;
        public List<int> Quantitiies;
    }
}
