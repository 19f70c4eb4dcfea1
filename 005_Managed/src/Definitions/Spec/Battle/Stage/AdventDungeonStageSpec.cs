using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-----------------------------------------------------------
    // 모험 던전 스테이지 스펙 : 세계 수정 던전
    //
    //-----------------------------------------------------------
    public class AdventDungeonStageSpec : StageSpec
    {
        /// <summary>
        /// Extends StageSpec; the index, name and icon fields repeat those of
        /// ScenarioDungeonStageSpec, but the two classes share no type for them.
        /// </summary>
        public int GroupID;                     // 세계 수정 던전 그룹 ID (외부 참조 없음, csv 명세에 참고용으로 추가)

        public int DungeonIndex;                // Dungeon Index : 소유자에게 지배력이 어느정도 인지 알려주기 위함.

        public string DungeonUiNameId;          // Dungeon UI 던전 이름 ID

        public string DungeonEnabledIconName;   // Dungeon Enabled Icon Name : 스테이지 입장 가능 상태 표시 아이콘
        public string DungeonDisabledIconName;  // Dungeon Disabled Icon Name : 스테이지 입장 불가능 상태 표시 아이콘

        /// <summary>
        /// Separate from the inherited RequireActingpower; this stage type has both costs.
        /// </summary>
        public int RequireActingticket;         // 스테이지 입장에 필요한 유저의 행동권

        public int RewardPoint;                 // 던전 클리어에 따른 정확한 보상
        public int PlayerExpReward;             // Player Exp Reward
        public int HeroExpReward;               // Hero Exp Reward
        public int RewardGold;                  // 골드 수령 보상
    }
}
