using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-------------------------------------------------------------
    // Wave Spec
    //
    // 게임 중 숨어있다가 웨이브 몹이 스폰 될 타이밍을 잡고, 
    // 몬스터 그룹을 설정하는 Wave의 명세 테이블 정보
    //
    //-------------------------------------------------------------
    public class WaveSpec
    {
        public string WaveGroup;        // Wave Group 이름 
        public int Index;               // Wave의 순차 index

        /// <summary>
        /// Whole seconds, unlike the minute-based guerrilla lifetime.
        /// </summary>
        public int WaveTimeSec;         // Wave 지속 시간 초단위

        //-------------------------------
        // Monster List
        public string MonsterName1;     // 몬스터 actor name
        /// <summary>
        /// Fixed slots through MonsterName9 with no list form; unassigned slots stay null.
        /// </summary>
        public string MonsterName2;     // 몬스터 actor name
        public string MonsterName3;     // 몬스터 actor name
        public string MonsterName4;     // 몬스터 actor name
        public string MonsterName5;     // 몬스터 actor name
        public string MonsterName6;     // 몬스터 actor name
        public string MonsterName7;     // 몬스터 actor name
        public string MonsterName8;     // 몬스터 actor name
        public string MonsterName9;     // 몬스터 actor name
    }
}
