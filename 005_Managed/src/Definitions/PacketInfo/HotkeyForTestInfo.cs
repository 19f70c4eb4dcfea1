using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class HotkeyForTestInfo
    {
        /// <summary>
        /// Every member has an explicit number, and 4 is skipped. Renumbering a member changes what
        /// an existing int value maps to.
        /// </summary>
        public enum CommandType
        {
            /// <summary>
            /// (UniqueIndex*100)+재료갯수 사용, 541002 --> 재료 id 5 갯수 42
            /// </summary>
            CreateItemMaterial = 1,

            /// <summary>
            /// (유니크프리픽스인덱스*100) + 생성 장비 제급 (1~5)
            /// </summary>
            CreateRandomEquipment = 2,
            CreateRandomRune = 3,
            GetAllHero = 5,
            /// <summary>
            /// +Level
            /// </summary>
            LevelUpAllHero = 6,
            /// <summary>
            /// +Level
            /// </summary>
            LevelMaxAllHero = 7,
            GetRich = 8,
            OpenAllStages = 9,
            /// <summary>
            /// 5 참여 인원수 최대치 크기
            /// </summary>
            AddPartyMaxCount = 10,
            /// <summary>
            /// +Level
            /// </summary>
            GetGold = 11,
            /// <summary>
            /// +Level
            /// </summary>
            GetGem = 12,
            /// <summary>
            /// +Level 3
            /// </summary>
            GetInfiniteStamina = 13,
            ClearScenarioStage = 14,
            GetAllEquipmentItem = 15,
            CreateConsumableItem = 16,
            AccountLevelUp = 17,
            ExtendInventory = 18,
            MainQuestForceComplete = 19,
            QuestReset = 20,
            GetTutorialReward = 21,
            /// <summary>
            /// floorlevel type +1 레벨
            /// </summary>
            FloorLevelUp = 22,
            /// <summary>
            /// floorlevel type 맥스 레벨 
            /// </summary>
            FloorLevelUpMax = 23,
            /// <summary>
            /// 1,2,3 지역 모두 탐험 개방
            /// </summary>
            OpenAllExplorationRegions = 24,
            /// <summary>
            /// 보통 1등급 영웅 모두 받기.
            /// </summary>
            GetAllGrade1NormalHero = 25,
            GetAllGrade5NormalHero = 26,
            GetAllGrade1HonorHero = 27,
            GetAllGrade5HonorHero = 28,
            Add1000HonorPvPAccount = 29,
            SkillLevelUpAllHero = 30,
            UseCustomDayOfWeek = 31,
            NotUseCustomDayOfWeek = 32,
            RemoveSuperGrandSlamRuneRecord = 33,
        }

        public CommandType command;
        /// <summary>
        /// The meaning depends on command. For CreateRandomEquipment it is (prefix index*100)+grade
        /// 1..5, so 302 means prefix index 3, grade 2.
        /// </summary>
        public int value;
    }

    /// <summary>
    /// Equipment and misc items are in separate dictionaries keyed by long, and each key appears at
    /// most once.
    /// </summary>
    public class InventoryChangedByTestInfo
    {
        public Dictionary<long, ItemInfo> EquipmentItemInventory;
        public Dictionary<long, ItemInfo> MiscItemInventory;
        public List<HeroInfo> heroList;
    }

    public class IncreasedGoldByNoblesseInfo
    {
        public int amount;
    }
}
