using System;

using Inn.Network.API.Definitions.ItemGen;

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
    //-----------------------------------------------------------
    // 공방전 스테이지 스펙
    //=========>
    // 요일 전용에 특수 던전이라서 입장 가능 요일이 별도로 있다.
    //
    //-----------------------------------------------------------
    public class WeeklyDungeonStageSpec : StageSpec
    {
        public string UiTitleNameId;            // Ui Title Text : 특수 스테이지 타이틀 네임 XML ID
        public string UiStageDescription;       // Ui Stage Text : 특수 스테이지 부가 설명
        public string UiStageMainImage;         // Ui Stage Main Image : 특수 스테이지 UI에 보여질 메인 이미지의 이름
        public string UiStageMainIcon;          // Ui Stage Main Icon : 특수 스테이지 UI에 보여질 메인 아이콘의 이름

        /// <summary>
        /// System.DayOfWeek, so Sunday is 0 and Saturday is 6; a single field means each row opens
        /// on one day.
        /// </summary>
        public DayOfWeek Week;
        public DifficultyType Difficulty;       // Stage Difficuluty : 난이도에 따라서 game play 요소가 다르다.

        /// <summary>
        /// A single drop set, with no event drop set.
        /// </summary>
        public int DropSetId;                   // 드롭 셋트 ID
        public int RewardGold;                  // 골드 수령 보상
        public int PlayerExpReward;             // Player Exp Reward
        public int HeroExpReward;               // Hero Exp Reward
    }
}
