using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Stage.Section;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-----------------------------------------------------------
    // 돌발 이벤트 스테이지 스펙
    //-----------------------------------------------------------
    public class GuerrillaDungeonStageSpec : StageSpec
    {
        public GuerrillaRewardType GuerrillaRewardType;
        public string UiStageDescription;       // Ui Stage Text : 돌발 스테이지 부가 설명
        public string UiStageMainImage;         // Ui Stage Main Image : 돌발 스테이지 UI에 보여질 메인 아이콘의 이름

        /// <summary>
        /// In minutes, while WaveSpec times are in seconds; convert before comparing.
        /// </summary>
        public int DungeonLifeTimeMin;          // Invating Life Cycle Minute: 돌발 스테이지가 초대되고, 사라지기 까지 시간 (분)

        public int PlayerExpReward;             // Player Exp Reward
        public int HeroExpReward;               // Hero Exp Reward
        public int RewardGold;                  // 골드 수령 보상

        /// <summary>
        /// One drop set only; unlike ScenarioDungeonStageSpec there is no event drop set.
        /// </summary>
        public int DropSetId;                   // 드롭 셋트 ID
    }
}
