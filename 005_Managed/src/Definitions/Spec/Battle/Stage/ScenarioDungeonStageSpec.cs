using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-----------------------------------------------------------
    // 메인 스테이지 던전 스테이지 스펙 : 마을, 토벌 던전
    //
    //-----------------------------------------------------------
    public class ScenarioDungeonStageSpec : StageSpec
    {
        /// <summary>
        /// Same index, name and icon fields as AdventDungeonStageSpec, declared separately.
        /// </summary>
        public int DungeonIndex;                // Dungeon Index : 소유자에게 지배력이 어느정도 인지 알려주기 위함.

        public string DungeonUiNameId;          // Dungeon UI 던전 이름 ID

        public string DungeonEnabledIconName;   // Dungeon Enabled Icon Name : 스테이지 입장 가능 상태 표시 아이콘
        public string DungeonDisabledIconName;  // Dungeon Disabled Icon Name : 스테이지 입장 불가능 상태 표시 아이콘

        public DifficultyType Difficulty;       // Stage Difficuluty

        /// <summary>
        /// Nothing here picks the value or checks that RewardMin is at most RewardMax.
        /// </summary>
        public int RewardReinforceValue;        // 보상 강화치 Random Min/Max 중 Random 값으로 선정
        public int RewardMin;                   // Random Min
        public int RewardMax;                   // Random Max

        public int DropSetId;                   // 드롭 셋트 ID
        public int EventDropSetId;              // 이벤트 드롭 셋트 ID

        /// <summary>
        /// The first-clear reward is spread over RewardItemId, RewardItemCount and
        /// FirstRewardGemCount, which are not grouped in one type.
        /// </summary>
        public int RewardItemId;                // 최초 클리어 보상 아이템 ID
        public int FirstRewardGemCount;         // 최초 클리어 보상 젬
        public int RewardItemCount;             // 최초 클리어 보상 아이템 대상 수

        public int PlayerExpReward;             // Player Exp Reward
        public int HeroExpReward;               // Hero Exp Reward
        public int RewardGold;                  // 골드 수령 보상

        public int MissionRewardGem;            // Gem = ScenarioDungeonMissionReward   : ScenarioTable Mission 성공 check While OnDungeonCleared, At Hero

        /// <summary>
        /// Three fixed mission slots; slot N reads MissionN, Condition_HeroNameN and
        /// Condition_TimeN together.
        /// </summary>
        public MissionType Mission1;            // Condition_Type=ScenarioDungeonMissionCheckType
        public string Condition_HeroName1;      // Condition_Hero_Name=Unique_Name
        /// <summary>
        /// No time unit is stated here.
        /// </summary>
        public int Condition_Time1;             // Condition_Time=ScenarioDungeonMissionCheckDuration

        public MissionType Mission2;            // Condition_Type=ScenarioDungeonMissionCheckType
        public string Condition_HeroName2;      // Condition_Hero_Name=Unique_Name
        public int Condition_Time2;             // Condition_Time=ScenarioDungeonMissionCheckDuration

        public MissionType Mission3;            // Condition_Type=ScenarioDungeonMissionCheckType
        public string Condition_HeroName3;      // Condition_Hero_Name=Unique_Name
        public int Condition_Time3;             // Condition_Time=ScenarioDungeonMissionCheckDuration
    }
}
