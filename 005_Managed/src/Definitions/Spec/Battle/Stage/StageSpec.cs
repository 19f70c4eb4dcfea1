using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-----------------------------------------------------------
    // 스테이지 스펙
    //=========>
    // 모든 스테이지 던전은 이 스펙을 반드시 가지고 있어야 한다.
    //
    //-----------------------------------------------------------
    public class StageSpec
    {
        /// <summary>
        /// Base for every stage type; subclasses only add fields, since these are plain public
        /// fields with nothing to override.
        /// </summary>
        public int StageIndex;                  // Stage Index
        public string UniqueName;               // Unique Name

        //...........................................................
        
        public string UiStageNameId;            // Stage UI 이름 ID : 모험 던전, 일반 던전에는 이 항목이 없이 빈칸으로 유지

        public int StageLevel;                  // Stage Level : 이 스테이지 레벨이 유저가 말 던전 지배력이 얼마나 올라갔는지 표시하게 됨 

        public StageType Type;                  // Stage Type 

        //...........................................................
        
        public string LevelActorName;           // Level Actor Name : 로딩 이미지로 설정될 Level Actor의 이름
        public string WaveGroupName;            // Wave Group Name  : 해당 스테이지가 포함할 웨이브 그룹 이름 (웨이브 그룹 명세 파싱 시 체크)        
        /// <summary>
        /// Inherited by all stage types; AdventDungeonStageSpec adds a separate
        /// RequireActingticket.
        /// </summary>
        public int RequireActingpower;          // 스테이지 입장에 필요한 유저의 행동력
        public float AggroPoint;                // 어그로 획득 포인트
    }
}
