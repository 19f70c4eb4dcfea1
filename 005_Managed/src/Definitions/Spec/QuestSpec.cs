using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class QuestSpec
    {
        /// <summary>
        /// PriorQuestId holds this when a quest has no quest before it.
        /// </summary>
        public const int    NoPriorQuestId = -1;

        public int          Id;
        public Types        Type;
        public MissionTypes MissionType;
        public int          ClearValue;
        public string       MissionTextID;

        public RewardTypes  RewardType;
        public int          RewardAmount;
        public int          RewardItemID;

        public int          ReinforceMin;
        public int          ReinforceMax;
        public Rarity       MaxRarity;

        public string       AchieveTitleID;
        public string       TrophyType;
        public int          PriorQuestId;
        public int          AchievePoint;

        /// <summary>
        /// Every number from 0 to 53 is explicit, so reordering members changes nothing, but
        /// changing a number does. A new member needs a number not yet used; 54 is the next free
        /// one.
        /// </summary>
        public enum MissionTypes // 값이 변경 되면 안됨
        {
            CompletedDailyMissionCount = 0,         // 일일미션 완료 횟수 체크
            CompletedWeeklyMissionCount = 1,        // 주간미션 완료 횟수 체크
            AcquiredMileageAmount = 2,              // 30일 우편 횟수 체크          // 마일리지 획득 횟수 체크
            AcquiredGoldAmount = 3,                 // 획득 골드 체크
            DeadHeroCount = 4,                      // 캐릭터 사망자 체크
            ChapterClearEasy = 5,                   // 챕터1 준비 미션 클리어 횟수 체크              // 시나리오 던전 쉬움 클리어 횟수 체크
            ChapterClearNormal = 6,                 // 챕터1 전투 미션 클리어 횟수 체크              // 시나리오 던전 보통 클리어 횟수 체크
            ChapterClearHard = 7,                   // 챕터1 보스 도전 미션 클리어 횟수 체크          // 시나리오 던전 어려움 클리어 횟수 체크
            CompletedExplorationCount = 8,          // 일반(탐색) 완료 횟수 체크
            CompletedPubRequestCount = 9,           // 의뢰 완료 횟수 체크
            CompletedUsingBedCount = 10,            // 휴식(숙면) 완료 횟수 체크
            ClearedScenarioDungeonStageIndex = 11,  // 시나리오 던전 스테이지 클리어  
            ScenarioDungeonPlayCount = 12,          // 시나리오 던전 플레이 횟수 체크
            GuerrillaDungeonPlayCount = 13,         // 깜짝등장 던전 플레이 횟수 체크
            DailyDungeonPlayCount = 14,             // 일일 던전 플레이 횟수 체크
            EquipCount = 15,                        // 유저 장착횟수 체크
            UsedStaminaAmount = 16,                 // 사용한 스테미나 양 체크
            MaxLevelFloorCount = 17,                // Max레벨 시설 갯수 체크
            MaxLevelHeroCount = 18,                 // Max레벨 영웅 갯수 체크
            NewGainedHeroCount = 19,                // 플레이어가 새로 얻은 히어로 횟수
            NewGainedEquipmentCount = 20,           // 플레이어가 새로 얻은 장비 횟수
            InnLevel = 21,                          // 여관 레벨
            LobbyLevel = 22,                        // 대기실 레벨
            PubLevel = 23,                          // 주점 레벨
            BedroomLevel = 24,                      // 침실 레벨
            DungeonGateLevel = 25,                  // 던전문 레벨
            BlacksmithRoomLevel = 26,               // 대장간 레벨
            InnOwnerRoomLevel = 27,                 // 주인방 레벨
            ShopLevel = 28,                         // 상점 레벨
            RestaurantRoomLevel = 29,               // 식당 레벨
            TrainingRoomLevel = 30,                 // 훈련장 레벨
            EquipmentDisassemblyPlayCount = 31,     // 장비 분해 횟수
            EquipmentReinforcingPlayCount = 32,     // 장비 강화 횟수
            EquipmentModificationPlayCount = 33,    // 장비 개조 횟수
            EquipmentEvolutionPlayCount = 34,       // 장비 진화 횟수
            HeroReinforcingPlayCount = 35,          // 영웅 강화 횟수
            HeroEvolutionPlayCount = 36,            // 영웅 진화 횟수
            SkillTrainingPlayCount = 37,            // 스킬 훈련 횟수
            RestaurantLaborPlayCount = 38,          // 식당 요리 횟수
            RestaurantLaborAccelerationCount = 39,  // 식당 초고속 횟수
            AlchemyLaborPlayCount = 40,             // 연금 제작 횟수
            PvpPlayCount = 41,                      // Pvp 참여 횟수

            // further members the client code reads
            InnRankUpgrade = 42,
            LevelUpHeroes = 43,
            LevelUpHeroesGreaterThan30 = 44,
            LevelUpHeroesGreaterThan50 = 45,
            LevelUpHeroesGreaterThan60 = 46,
            LevelUpHeroesGreaterThan70 = 47,
            LevelUpHeroesGreaterThan90 = 48,
            LevelUpHeroesGreaterThan100 = 49,
            DiscardHeroes = 50,
            ItemEnhance = 51,
            ItemCraft = 52,
            ACSPCHECK = 53,

            #region other names of the members above
            // names the client code reads; this order keeps ToString() giving the names above
            IncreseHeroReinforceLevelXTimes = HeroReinforcingPlayCount,
            Stage = ScenarioDungeonPlayCount,
            COMPLETE_PUB_REQ = CompletedPubRequestCount,
            SkillEnhance = SkillTrainingPlayCount,
            Item_Equip = EquipCount,
            ScenarioChapterClear3 = ChapterClearHard,
            TOTAL_HERO_DEATH = DeadHeroCount,
            FloorReinforceMax = MaxLevelFloorCount,
            ScenarioChapterClear = ChapterClearEasy,
            ExplorationScenario = ClearedScenarioDungeonStageIndex,
            HERO_GACHA = NewGainedHeroCount,
            MODIFY = EquipmentModificationPlayCount,
            CLEAR_DAILY = CompletedDailyMissionCount,
            EXPLORATION = CompletedExplorationCount,
            MainQuest_Equipment = NewGainedEquipmentCount,
            AcquireMileage = AcquiredMileageAmount,
            REQUEST_MISSION_ARENA_PLAY_COUNT = PvpPlayCount,
            Explore = CompletedExplorationCount,
            AcquireResource = AcquiredGoldAmount,
            InnLevelUpgrade = InnLevel,
            SpeedUp = RestaurantLaborAccelerationCount,
            LevelUp = InnLevel,
            IN_GAME_ITEM_EVOLUTION = EquipmentEvolutionPlayCount,
            ScenarioChapterClear2 = ChapterClearNormal,
            MINI_GAME = CompletedUsingBedCount,
            CookingFoodCount = RestaurantLaborPlayCount,
            ItemReinforce = EquipmentReinforcingPlayCount,
            CLEAR_WEEKLY = CompletedWeeklyMissionCount,
            LEVEL_UP = MaxLevelHeroCount,
            DisassembleItem = EquipmentDisassemblyPlayCount,
            UseResource = UsedStaminaAmount,
            OutbreakCountDailyDungeon = GuerrillaDungeonPlayCount,
            UseActingPower = DailyDungeonPlayCount,
            Reinforce = EquipmentReinforcingPlayCount,
            #endregion
        }

        /// <summary>
        /// As with MissionTypes, the numbers are fixed. Values 4 to 6 and 8 to 10 follow the same
        /// weapon, armor, accessory order, each group followed by its consumable entry.
        /// </summary>
        public enum RewardTypes // 값이 변경 되면 안됨
        {
            Gold = 0,
            Gem = 1,
            Mileage = 2,
            Stamina = 3,

            RandomEquipmentWeapon = 4,
            RandomEquipmentArmor = 5,
            RandomEquipmentAccessory = 6,

            RandomConsumableItem = 7,

            EquipmentWeapon = 8,
            EquipmentArmor = 9,
            EquipmentAccessory = 10,

            ConsumableItem = 11,

            #region other names of the members above
            // names the client code reads for the members above
            GoldReward = Gold,
            Money = Gold,
            GemReward = Gem,
            MileageReward = Mileage,
            StaminaReward = Stamina,
            #endregion
        }

        /// <summary>
        /// Aliases differing only in letter case, such as DAILY and Daily, are the same value.
        /// Enum.Parse resolves either to DailyMission.
        /// </summary>
        public enum Types
        {
            Achievement = 0,                        // 업적
            DailyMission = 1,                       // 일일미션
            WeeklyMission = 2,                      // 주간미션
            ChapterClearMission = 3,                // 캠페인 클리어 미션

            #region other names of the members above
            // names the client code reads for the members above
            ACHIEVEMENT = Achievement,
            DAILY = DailyMission,
            Daily = DailyMission,
            WEEKLY = WeeklyMission,
            Weekly = WeeklyMission,
            #endregion
        }
    }
}
