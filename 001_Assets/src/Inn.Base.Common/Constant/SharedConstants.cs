using System;

using gartaVel.Engine.DataTypes;
using Inn.Network.API.Definitions.Types;

using gartaVel.Engine.Time;
using gartaVel.Engine.Extension;
using Inn.Network.API.Definitions.Types.CashShop;
using Inn.Network.API.Definitions.Types.Item;
using Inn.Network.API.Definitions.Types.Mail;
using Inn.Network.API.Definitions.Types.Skill;
using Inn.Network.API.Definitions.Types.ItemGen;
using Inn.Network.API.Definitions.Types.PubRequest;
using Inn.Network.API.Definitions.Types.Arena;

namespace Inn.Base.Common.Constant {
    /// <summary>
    /// Every member here is a const or static field shared by client and server code. C# copies
    /// const values into each assembly that uses them at compile time, so a changed value only
    /// reaches callers that are rebuilt.
    /// </summary>
    public class SharedConstants : Inn.Network.API.Definitions.SharedConstant {
        // tutorial related spec index
        // 탐험 가능 창이 켜지도록 하는 퀘스트 Index
        public const int TutorialQuestExploration = 14;
        // 잡화점이 해금되도록 하는 퀘스트 Index
        public const int TutorialQuestShop = 3;
        // 명예의 신전이 해금되도록 하는 퀘스트 Index
        public const int TutorialQuestHonorShop = 4;

        /// <summary>
        /// The interval is in minutes: 5 gives 12 supply steps per hour.
        /// </summary>
        public const int StaminaSupplyIntervalMinutes = 5;
        /// <summary>
        /// 4320 minutes is 72 hours, so the default mail lifetime is three days.
        /// </summary>
        public const int DefaultMailExpireTimeMinutes = 4320;

        /// <summary>
        /// This has the same text as BuildTargetNone, but the two are separate constants, so
        /// changing one leaves the other as it is.
        /// </summary>
        public const string NotAvailable = "None";
        // 이메일 타입
        // 스테이지 최초 자막 컷 보상
        public const string MailType_StageFirstClearGem = "MailType_StageFirstClearGem";
        // 챕터 도전 보상
        public const string MailType_ChapterClearGem = "MailType_ChapterClearGem";
        // 레벨업 보상
        public const string MailType_LevelUpRewardGem = "MailType_LevelUpRewardGem";
        /// <summary>
        /// Unlike this one, the hero max-level mail types below drop the trailing "Reward" from
        /// their value. Searching stored data for the constant name will not find them.
        /// </summary>
        public const string MailType_LevelUpRewardGold = "MailType_LevelUpRewardGold";
        // 최초 만렙 보상
        public const string MailType_HeroFirstMaxLevelReward = "MailType_HeroFirstMaxLevel";
        // 반복 만랩 보상
        public const string MailType_HeroRepeatedMaxLevelReward = "MailType_HeroRepeatedMaxLevel";
        // 최대 강화 레벨 달성시 보상
        public const string MailType_HeroMaxReinforceLevelReward = "MailType_HeroMaxReinforceLevel";
        // 재화 지급시 필요한 파라미터
        public const string MailType_IssueMoneyParam_MoneyType = "moneytype";
        /// <summary>
        /// This is the same key text as MailParameter_Count, so a parameter written under either
        /// constant is read back by the other.
        /// </summary>
        public const string MailType_IssueMoneyParam_Count = "count";
        // 영웅 지급시 필요한 파라미터
        public const string MailType_IssueHero_HeroUniqueName = "herouniquename";

        // 범용적으로 쓰이는 메일 파라미터
        // 수량
        public const string MailParameter_Count = "count";
        // 아이템 하위 분류
        public const string MailParameter_ItemSubCategory = "itemsubcategory";
        // 특정 아이템 인덱스
        public const string MailParameter_BaseItemIndex = "baseitemindex";
        // 잡화점 상품 인덱스
        public const string MailParameter_CashShopProductIndex = "cashshopproductindex";

        /// <summary>
        /// Hero max-level event rewards use one mail type per reward kind: gold, gem, mileage,
        /// stamina, hero and equip. The collect event set further down repeats the same six kinds.
        /// </summary>
        public const string MailType_HeroMaxLevelEventRewardGold = "MailType_HeroMaxLevelEventRewardGold";
        public const string MailType_HeroMaxLevelEventRewardGem = "MailType_HeroMaxLevelEventRewardGem";
        public const string MailType_HeroMaxLevelEventRewardMileage = "MailType_HeroMaxLevelEventRewardMileage";
        public const string MailType_HeroMaxLevelEventRewardStamina = "MailType_HeroMaxLevelEventRewardStamina";
        public const string MailType_HeroMaxLevelEventRewardHero = "MailType_HeroMaxLevelEventRewardHero";
        public const string MailType_HeroMaxLevelEventRewardEquip = "MailType_HeroMaxLevelEventRewardEquip";

        // 성장 패키지 보상
        public const string MailType_GrowthPackageRewardGem = "MailType_GrowthPackageRewardGem";
        public const string MailType_GrowthPackageRewardEquip = "MailType_GrowthPackageRewardEquip";

        // 수집 이벤트 보상
        public const string MailType_CollectEventRewardGold = "MailType_CollectEventRewardGold";
        public const string MailType_CollectEventRewardGem = "MailType_CollectEventRewardGem";
        public const string MailType_CollectEventRewardMileage = "MailType_CollectEventRewardMileage";
        public const string MailType_CollectEventRewardStamina = "MailType_CollectEventRewardStamina";
        public const string MailType_CollectEventRewardHero = "MailType_CollectEventRewardHero";
        public const string MailType_CollectEventRewardEquip = "MailType_CollectEventRewardEquip";

        // 그랜드 슬램 룬 보상
        public const string MailType_SuperGrandSlamRune = "MailType_SuperGrandSlamRune";

        public const string MailSender_System = "";
        /// <summary>
        /// Client and server read these header names from here, so both sides must carry the same
        /// text. The failure headers further down use the same lower-case style.
        /// </summary>
        public const string ServerHeaderName_PacketIndex = "packetindex";
        public const string ServerHeaderName_SessionIndex = "sessionindex";
        public const string ServerHeaderName_Time = "server_time";
        public const string ServerHeaderName_AccessToken = "accesstoken";
        public const string ServerHeaderName_AccountID = "accountid";
        /// <summary>
        /// 인벤토리 평상시 확장 크기
        /// </summary>
        public const int InventoryExtendedSize = 5;

        #region spec names

        // singleton spec
        /// <summary>
        /// 빈 캐릭터 spec
        /// </summary>
        public const string SpecName_DummyPeddlerSpec = "DummyPeddlerSpec_Data";

        // client spec
        /// <summary>
        /// 캐릭터 기본 spec
        /// </summary>
        public const string SpecName_HeroSpec = "HeroSpec_Data";
        /// <summary>
        /// 캐릭터 특성 spec
        /// </summary>
        public const string SpecName_HeroPersonalitySpec = "HeroSpec_Personality";
        public const string SpecName_HeroReinforceSpec = "HeroReinforceSpec_Data";
        public const string SpecName_HeroEvolutionSpec = "HeroEvolutionSpec_Data";
        /// <summary>
        /// 스킬 기본 spec
        /// </summary>
        public const string SpecName_SkillSpec = "SkillSpec_Data";
        /// <summary>
        /// 스킬 전체 타격 상태 spec
        /// </summary>
        public const string SpecName_CarpetEffectSpec = "SkillSpec_CarpetEffect";
        /// <summary>
        /// 스킬 패시브 타입 효과 spec
        /// </summary>
        public const string SpecName_PassiveSkillSpec = "SkillSpec_PassiveSkill";
        /// <summary>
        /// 장비 기본 템플릿 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_BaseItem = "ItemGenSpec_BaseItem";
        /// <summary>
        /// 장비 레어도 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_RarityConfig = "ItemGenSpec_RarityConfig";
        /// <summary>
        /// 장비 옵션 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_Option = "ItemGenSpec_Option";

        /// <summary>
        /// 장비 기본 강화 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_Reinforce = "ItemGenSpec_ItemReinforceData";
        /// <summary>
        /// 장비 마법 부여 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_Modify = "ItemGenSpec_ItemModifyData";
        /// <summary>
        /// 장비 진화 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_Evolution = "ItemGenSpec_ItemEvolutionData";
        /// <summary>
        /// 장비 연마 spec
        /// </summary>
        public const string SpecName_ItemGenSpec_InnerGrade = "ItemGenSpec_ItemInnerGradeData";

        /// <summary>
        /// From here on, most spec name values take the form Table_Sheet. Case is not uniform
        /// (TutorialSpec_data, AssetSpec_atlas, BasementSpec_base), so copy a value exactly rather
        /// than deriving it from the constant name.
        /// </summary>
        public const string SpecName_PlayerExpSpec = "PlayerExpSpec_Data";
        public const string SpecName_BuffSpec = "BuffSpec_Data";
        public const string SpecName_LevelExpSpec = "LevelExpSpec_Data";
        public const string SpecName_LevelActorSpec = "LevelActorSpec_Data";
        public const string SpecName_LevelActorFeatureSpec = "LevelActorFeatureSpec_Data";
        public const string SpecName_LevelAnimSpec = "LevelAnimSpec_Data";
        public const string SpecName_WaveSpec = "WaveSpec_Data";
        public const string SpecName_StageSpec_Scenario = "StageSpec_Scenario";
        public const string SpecName_StageSpec_Weekly = "StageSpec_Weekly";
        public const string SpecName_StageSpec_Guerrilla = "StageSpec_Guerrilla";
        public const string SpecName_EnchantSpec = "EnchantSpec_Data";
        /// <summary>
        /// This sheet lives in the StageSpec table despite the constant's name, as
        /// SpecName_BattlePoint does.
        /// </summary>
        public const string SpecName_ClearBuff = "StageSpec_ClearBuff";

        /// <summary>
        /// These constant names end in _Data, while the values end in the lower-case asset kind.
        /// The name's suffix is not part of the key.
        /// </summary>
        public const string SpecName_AtlasAssetSpec_Data = "AssetSpec_atlas";
        public const string SpecName_MaterialAssetSpec_Data = "AssetSpec_material";
        public const string SpecName_TextureSpec_Data = "AssetSpec_texture";
        public const string SpecName_BasementSpec_Base = "BasementSpec_base";
        public const string SpecName_BasementSpec_Data = "BasementSpec_data";

        /// <summary>
        /// The value leaves out the Spec suffix that most table names carry.
        /// </summary>
        public const string SpecName_ConstStringDataSpec_Data = "ConstString_Data";
        public const string SpecName_SoundSpec_BGM = "SoundSpec_BGM";
        public const string SpecName_SoundSpec_LevelPickingSound = "SoundSpec_LevelPickingSound";

        public const string SpecName_DropSetSpec_Data = "DropSetSpec_Data";

        /// <summary>
        /// Tutorial sheets share the TutorialSpec_ prefix. The script sheets add tuto_ and are
        /// lower case after it.
        /// </summary>
        public const string SpecName_TutorialSpec = "TutorialSpec_data";
        public const string SpecName_TutoScriptOnTargetFloor = "TutorialSpec_tuto_targetfloor";
        public const string SpecName_TutoScriptOnUI = "TutorialSpec_tuto_ui";
        public const string SpecName_TutoScriptOnSimpleSpeechUI = "TutorialSpec_tuto_simplespeechui";
        public const string SpecName_TutoScriptOnScreenScroll = "TutorialSpec_tuto_screenscroll";
        public const string SpecName_TutoScriptOnScreenIndicator = "TutorialSpec_tuto_screenindicator";

        public const string SpecName_IntroBattleSpec = "IntroBattleSpec_Data";
        public const string SpecName_QuestSpec = "QuestSpec_Quest";

        public const string SpecName_Speech = "SpeechSpec_Data";

        public const string SpecName_BattlePoint = "StageSpec_BattlePoint";

        /// <summary>
        /// Cash shop tables spell the prefix Cashshop with a lower-case s, unlike the constant
        /// names.
        /// </summary>
        public const string SpecName_CashShopSpec = "CashshopSpec_CashShop";
        public const string SpecName_CashShopAdvertisementSpec = "CashshopSpec_Advertisement";
        public const string SpecName_CashShopGachaHeroSpec = "CashshopSpec_GachaHero";
        public const string SpecName_CashShopGachaEquipSpec = "CashshopSpec_GachaEquip";
        public const string SpecName_CashShopPackageSpec = "CashshopSpec_Package";

        public const string SpecName_DuelSpec_RewardData = "DuelSpec_RewardData";

        public const string SpecName_ExplorationSpec = "ExplorationSpec_Data";
        public const string SpecName_ExplorationFindDungeonEventSpec = "ExplorationSpec_DungeonList";
        public const string SpecName_MercenaryBrokerSpec = "MercenaryBrokerSpec_Data";
        public const string SpecName_LevelEnhancementSpec = "LevelEnhancementSpec_Data";

        /// <summary>
        /// Mail and chat templates are bare names with no Table_Sheet split.
        /// </summary>
        public const string SpecName_MailTemplate = "MailTemplate";

        public const string SpecName_ChatMessageTemplate = "ChatMessageTemplate";

        public const string SpecName_MenuSpec_Item = "MenuSpec_Item";
        public const string SpecName_MenuSpec_Category = "MenuSpec_Category";

        public const string SpecName_SwearWordSpec = "SwearWordSpec_Data";

        public const string SpecName_InnManagementSpec = "InnManagementSpec_Data";

        public const string SpecName_AttendSpec = "AttendSpec_Data";

        public const string SpecName_FormationSpec = "FormationSpec_Data";

        public const string SpecName_RestaurantSpec = "RestaurantSpec_Data";

        public const string SpecName_AlchemySpec = "AlchemySpec_Data";
        public const string SpecName_AlchemyItemListSpec = "AlchemySpec_ItemList";

        // TypeAllCollection
        public const string SpecName_PubRequestSpec = "PubRequestSpec_Data";
        // TypeEnchant
        public const string SpecName_PubRequestEnchantSpec = "PubRequestSpec_Enchant";
        // TypeCollecting
        public const string SpecName_PubRequestBaseSpec = "PubRequestSpec_TypeCollecting";
        // TypeActing
        public const string SpecName_PubRequestActingSpec = "PubRequestSpec_TypeActing";
        // TypePlaying
        public const string SpecName_PubRequestPlayingSpec = "PubRequestSpec_TypePlaying";
        // TypeQuestItem
        public const string SpecName_PubRequestSpecialActingSpec = "PubRequestSpec_TypeQuestItem";

        /// <summary>
        /// Normal and honor arena keep separate ranking and point reward sheets, four names in all.
        /// </summary>
        public const string SpecName_ArenaRankRewardSpec_RankingRewardData = "ArenaRankRewardSpec_RankingRewardData";
        public const string SpecName_ArenaRankRewardSpec_PointRewardData = "ArenaRankRewardSpec_PointRewardData";
        public const string SpecName_HonorArenaRankRewardSpec_RankingRewardData = "HonorArenaRankRewardSpec_RankingRewardData";
        public const string SpecName_HonorArenaRankRewardSpec_PointRewardData = "HonorArenaRankRewardSpec_PointRewardData";

        public const string SpecName_ArenaDummySpec_Data = "ArenaDummySpec_Data";

        // 침실 스펙
        public const string SpecName_BedroomSpec = "BedroomSpec_Data";
        // 침실 상수 스펙
        public const string SpecName_BedroomConstantsSpec = "BedroomSpec_Cosntants";

        // 주인장 방 스펙
        public const string SpecName_InnOwnerRoomSpec = "InnOwnerRoomSpec_Data";

        // 훈련장 스펙
        public const string SpecName_TrainingRoomSpec = "TrainingRoomSpec_Data";
        // 훈련장 상수 스펙
        public const string SpecName_TrainingRoomConstantsSpec = "TrainingRoomSpec_Cosntants";

        // 대장간 스펙
        public const string SpecName_BlacksmithSpec = "BlacksmithSpec_Data";

        // Lobby 스펙
        public const string SpecName_LobbySpec = "LobbySpec_Data";

        // Portal 스펙
        public const string SpecName_PortalSpec = "PortalSpec_Data";

        // 어드벤 이벤트 스펙
        public const string SpecName_AdventTimeSpec = "AdventTimeSpec_Data";
        /// <summary>
        /// Every advent table except AdventTimeSpec_Data lives under the AdventSpec_ prefix.
        /// </summary>
        public const string SpecName_AdventSpec = "AdventSpec_Data";
        public const string SpecName_AdventDungeonStageSpec = "AdventSpec_DungeonStage";
        public const string SpecName_AdventDungeonQuestSpec = "AdventSpec_DungeonQuest";
        public const string SpecName_AdventBaseQuestSpec = "AdventSpec_QuestTypeBase";
        public const string SpecName_AdventRareQuestSpec = "AdventSpec_QuestTypeRare";
        public const string SpecName_AdventRewardSpec = "AdventSpec_Reward";

        // 메인 퀘스트 스펙
        public const string SpecName_MainQuestSpec = "PubRequestSpec_Main";

        // 인트로 씬 스펙
        public const string SpecName_IntroSceneSpec = "IntroSceneSpec_Data";

        // 공지 스펙
        public const string SpecName_AdvertiseSpec = "AdvertiseSpec_Data";
        /// <summary>
        /// This sheet shares the AdvertiseSpec table with SpecName_AdvertiseSpec.
        /// </summary>
        public const string SpecName_AdvertiseGachaSpec = "AdvertiseSpec_Gacha";

        // 스킬 레벨 업 스펙(금강 특화 버전)
        public const string SpecName_SkillLevelUpSpec = "HeroSpec_SkillLevelUp";

        // 명예 스펙
        public const string SpecName_HonorShopSpec = "HonorshopSpec_Data";

        // 공지 팝업(및 수집 이벤트) 스펙
        public const string SpecName_NoticeSpec = "NoticeSpec_Data";
        // 공지 팝업(및 수집 이벤트) 보상 스펙
        public const string SpecName_NoticeRewardSpec = "NoticeSpec_RewardData";

        // 수집 이벤트 스펙
        public const string SpecName_CollectEventSpec = "CollectEvent_Data";
        // 수집 이벤트 보상 스펙
        public const string SpecName_CollectEventRewardSpec = "CollectEvent_Reward";

        // 이벤트 보상 스펙
        public const string SpecName_EventRewardSpec = "EventRewardSpec_Data";
        #endregion 스펙 이름

        #region 레벨 이름
        /// <summary>
        /// Level names carry a numeric suffix. InnLastBottom reuses the InnBottom level as its _02
        /// variant.
        /// </summary>
        public const string LevelName_Lobby = "Lobby_01";
        public const string LevelName_DungeonGate = "DungeonGate_01";
        public const string LevelName_Pub = "Pub_01";
        public const string LevelName_BlacksmithRoom = "BlacksmithRoom_01";
        public const string LevelName_Bedroom = "Bedroom_01";
        public const string LevelName_Shop = "Shop_01";
        public const string LevelName_InnOwnerRoom = "InnOwnerRoom_01";
        public const string LevelName_RestaurantRoom = "Restaurant_01";
        public const string LevelName_GameRoom = "GameRoom_01";
        public const string LevelName_InnBottom = "InnBottom_01";
        public const string LevelName_InnLastBottom = "InnBottom_02";
        public const string LevelName_BasementBottom = "BasementBottom_01";
        /// <summary>
        /// The normal dungeon's top floor is the boss room level.
        /// </summary>
        public const string LevelName_NormalDungeonTop = "DungeonBossRoom_01";
        public const string LevelName_NormalDungeonBottom = "CaveBottom_01";
        public const string LevelName_NormalDungeonDoor = "DungeonDoor_01";
        public const string LevelName_RaidDungeonBottom = "RaidDungeonBottom_01";
        public const string LevelName_GoldMine = "Mine_01";
        public const string LevelName_TrainingRoom = "TrainingRoom_01";
        #endregion 레벨 이름

        #region 빌드 타겟 타입
        public const string BuildTargetAndroid = "Android";
        public const string BuildTargetiOS = "iOS";
        public const string BuildTargetNone = "None";
        #endregion

        #region Item Option Count
        public const int ItemOptionMaxCount = 4;
        #endregion

        #region Maximum reinforce level
        public const int MaxItemReinforceLevel = 10;
        public const int MaxHeroReinforceLevel = 5;
        #endregion

        #region friend
        /// <summary>
        /// The receiver of a friendship exchange gets more points than the sender.
        /// AddFriendShipPoint clamps the running total to MaxFriendShipPoint.
        /// </summary>
        public const int SenderFriendShipPointCount = 5;
        public const int ReceiverFriendShipPointCount = 10;

        public const int FriendSyncIntervalMinutes = 5;

        /// <summary>
        /// AddFriendShipPoint applies this ceiling after each gain: 995 + 10 stores 1000, not 1005.
        /// </summary>
        public const int MaxFriendShipPoint = 1000;

        /// <summary>
        /// This is the UTC hour at which FriendDeleteCountStatusUpdate restores the delete count.
        /// It is passed as the hour to the UTCDateTime constructor, so it must stay within 0..23;
        /// 00 is midnight.
        /// </summary>
        public const int FriendDeleteRemainingCountResetHours = 00;
        /// <summary>
        /// This count is restored at each reset. UseFriendDeleteCount refuses once the count
        /// reaches 0.
        /// </summary>
        public const int MaxFriendShipDeleteRemainingCount = 10;

        #endregion

        #region daily dungeon
        /// <summary>
        /// 1일 일반 던전 클리어 가능 횟수
        /// </summary>
        public const int MaxDailyDungeonClearCount = 5;
        #endregion

        #region 캐릭터 능력치 성장 계수
        public const float HeroStatGrowthFactor = 1.15f;
        public const int HeroMinLevel = 1;
        public const int HeroMaxLevel = 100;
        #endregion 캐릭터 능력치 성장 계수

        /// <summary>
        /// 방어도가 1일 때 감소률이 50%
        /// </summary>
        public const float DefFactor = 4500;
        #region Formation
        public const int MaxFormationLevel = 20;
        #endregion

        // 어드벤 티켓 인덱스
        public const int AdventTicketBaseIndex = 100001;

        // 어드벤 메일 타입
        public const string MailType_AdventPointReward_Gold = "MailType_AdventPointReward_Gold";
        public const string MailType_AdventPointReward_Gem = "MailType_AdventPointReward_Gem";
        public const string MailType_AdventPointReward_Mileage = "MailType_AdventPointReward_Mileage";
        public const string MailType_AdventPointReward_Hero = "MailType_AdventPointReward_Hero";
        public const string MailType_AdventPointReward_Item = "MailType_AdventPointReward_Item";
        public const string MailType_AdventQuestReward_Gem = "MailType_AdventQuestReward_Gem";

        /// <summary>
        /// The limit is in UTF-8 bytes, not characters. 24 ASCII letters fit, but only 8 Hangul
        /// syllables, since each takes 3 bytes.
        /// </summary>
        public const int UserNameMaxUTF8Bytes = 24;
        public const int ChangeNameBlockTimeDay = 30;

        /// <summary>
        /// 최대 광고 횟수
        /// </summary>
        public const int MaxAdvertisementCount = 10;
        /// <summary>
        /// 광고로 목표 광고 횟수 리셋 제한 카운
        /// </summary>
        public const int MaxAdvertisementRebirthCount = 3;

        /// <summary>
        /// 패키지 명
        /// </summary>
        public const string PackageName = "com.mivonia.legendarytavern";

        public const string ServerFailureIDHeaderName = "failureid";
        public const string ServerFailureTypeHeaderName = "failuretype";

        // expediton (and any task in just one party)
        public const int WorkReductionTime = 30;

        // rebirth
        public const int AllRebirthGemCost = 300;

        // inventory extending
        public const int InventoryExtendGemCost = 65;

        // change name using gems
        public const int ChangeNameGemCost = 300;

        // daily dungeon reset
        public const int DailyDungeonResetGemCost = 500;

        // pub request refresh
        public const int PubRequestRefreshGemCost = 60;

        // Mercenary Broker refresh
        public const int MercenaryBrokerRefreshGemCost = 60;

        // Hero first max level reward
        public const int HeroFirstMaxLevelGemRewardCount = 100;

        // Hero repeated max level reward
        public const int HeroRepeatedMaxLevelGemRewardCount = 30;

        #region Language
        public const LanguageType DefaultLanguage = LanguageType.Korean;
        #endregion

        // honor Arena
        public const int ArenaBattleTimeMinutes = 5;
        /// <summary>
        /// Normal and honor arena use identical ticket settings but separate constants, so tuning
        /// one does not affect the other.
        /// </summary>
        public const int ArenaTicketSupplyIntervalMinutes = 30;
        public const int MaxArenaTicket = 5;
        public const int ArenaTicketGemCost = 500;
        public const int HonorArenaBattleTimeMinutes = 5;
        public const int HonorArenaTicketSupplyIntervalMinutes = 30;
        public const int MaxHonorArenaTicket = 5;
        public const int HonorArenaTicketGemCost = 500;

        /// <summary>
        /// ArenaSeasonTime finds the season begin and end by stepping back to Sunday through
        /// DayOfWeek; it does not read these day constants. Only IsMaintenanceTime reads
        /// ArenaBeginDayOfWeek.
        /// </summary>
        public const DayOfWeek ArenaBeginDayOfWeek = DayOfWeek.Sunday;
        /// <summary>
        /// The season starts at 06:00 and the previous one ends at 05:00 on the same Sunday. This
        /// leaves the 05:00 hour between seasons, which IsMaintenanceTime reports.
        /// </summary>
        public const int ArenaBeginHours = 6;
        public const DayOfWeek ArenaEndDayOfWeek = DayOfWeek.Sunday;
        public const int ArenaEndHours = 5;

        public const bool TEST__ArenaTesting = false;
        public const int TEST__TermInMinute = 2;

        public const int SpecialMercenaryListCount = 2;

        // stamina
        public const int StaminaRefillGemCost = 100;
        /// <summary>
        /// A friendship-point cost above MaxFriendShipPoint could never be paid, because the
        /// balance is clamped to that ceiling.
        /// </summary>
        public const int StaminaRefillFriendshipCost = 400;
        /// <summary>
        /// A half refill costs 60 gems against 100 for a full one, so it costs more per unit of
        /// stamina.
        /// </summary>
        public const int StaminaHalfRefillGemCost = 60;

        // honor shop
        public const int HonorShopRefreshIntervalHour = 24;
        public const int HonorShopHeroRefreshGemCost = 60;
        /// <summary>
        /// 최소 나오는 영웅 수
        /// </summary>
        public const int HonorShopHeroMinCount = 2;
        /// <summary>
        /// 최소 나오는 룬 수
        /// </summary>
        public const int HonorShopRuneMinCount = 2;
        /// <summary>
        /// 나오는 상품 최대 수
        /// </summary>
        public const int HonorShopMaxCount = 8;

        /// <summary>
        /// 인벤토리 최대 크기
        /// </summary>
        public const int InventoryMaxSize = 150;

        /// <summary>
        /// 초기 골드 보유량
        /// </summary>
        public const int InitialGoldAmount = 20000;
        /// <summary>
        /// 초기 젬 보유량
        /// </summary>
        public const int InitialGemAmount = 100;
        /// <summary>
        /// 초기 명예치 보유량
        /// </summary>
        public const int InitialHonorPoint = 0;

        // 즉시 완료 젬 소모 갯수.
        public const int ImmediateGemCost_Build = 500;
        public const int ImmediateGemCost_Alchemy = 400;
        public const int ImmediateGemCost_Cook = 400;
        public const int ImmediateGemCost_Bed = 750;
        public const int ImmediateGemCost_Training = 750;
        public const int ImmediateGemCost_Modify = 350;
        public const int ImmediateGemCost_Exploration = 1300; // 탐사 소요 시간이 12시간 이상일 경우 1400 고정.
        public const int ImmediateGemCost_TimeFactor = 5000; // 즉시 완료 젬 계산 상수

        // 그랜드슬램 장비 지급 퀘스트 번호
        public const int MainQuestNumberToReceiveFullReinforcedEquip = 38;

        // 탐사시 드랍셋 획득 개수
        public const int ExplorationDropsetTotalCount = 3;
        // 인챈트로 얻는 보너스 (50%)
        public const float EnchantBonus = 0.5f;
        // 인챈트 계수 1.5 (call by Client Code)
        public const float EnchantFactor = 1.5f;

        // Cash Shop Growth Package Unique ID (성장 패키지에서 311, 312, 313 무료 젬 제공), 핫픽스
        public const int GrowthPackageCashShopSpecUniqueID = 501;

        // collect event SpecUniqueIndex
        public const int CollectEventNoticeSpecUniqueIndex = 7;
        public const int CollectExplorationItemIndex = 1000001;
        public const int CollectDungeonItemIndex = 1000002;
        public const int CollectTavernItemIndex = 1000003;

        #region honor shop
        public const float HonorHeroReturnFactor = 3.0f;
        #endregion

        #region labor (expedition/task)

        public const int MaxHeroCountInLaborParty = 5;

        /// <summary>
        /// Labor time constants come in C/T pairs. With enough mastery both are 1.0. Without it, C
        /// is 2.0 and T rises by shortfall tier: 2.0, then 4.0, then 10.0 past 20 percent.
        /// </summary>
        public const float LaborTimeConstantCOfEnoughMastery = 1.0f;
        public const float LaborTimeConstantTOfEnoughMastery = 1.0f;
        public const float LaborTimeConstantCOfNotEnoughMastery = 2.0f;
        public const float LaborTimeConstantTOfNotEnoughMastery10Percent = 2.0f;
        public const float LaborTimeConstantTOfNotEnoughMastery20Percent = 4.0f;
        public const float LaborTimeConstantTOfNotEnoughMasteryOver20Percent = 10.0f;
        #endregion

        /// <summary>
        /// 최대 일 시간(초기값 99시간 59분 59초)
        /// </summary>
        public const int MaxLaborTimeInSeconds = 359999;

        /// <summary>
        /// 터치 시 획득하는 최소 골드
        /// </summary>
        public const int MinGoldGainByTouchHero = 50;
        /// <summary>
        /// 터치 시 획득하는 최대 골드
        /// </summary>
        public const int MaxGoldGainByTouchHero = 100;
        /// <summary>
        /// 터치 시 획득하는 최소 젬
        /// </summary>
        public const int MinGemGainByTouchHero = 1;
        /// <summary>
        /// 터치 시 획득하는 최대 젬
        /// </summary>
        public const int MaxGemGainByTouchHero = 3;

        /// <summary>
        /// 거래소 등급에 의한 보정치
        /// </summary>
        public const float TradeGradeBonus = 0.1f;
        /// <summary>
        /// 거래소 레벨에 의한 보정치
        /// </summary>
        public const float TradeLevelBonus = 0.3f;
        /// <summary>
        /// log 함수로 등급을 얻기 위한 Factor (ln 계수)
        /// </summary>
        public const float TradeGradeFactor = 1.0f;
        /// <summary>
        /// log 함수로 등급을 얻기 위한 Factor (ln 계수)
        /// </summary>
        public const float TradeLevelFactor = 1.0f;

        /// <summary>
        /// 자동 생성 언어별 채널 숫자
        /// </summary>
        public const int ChannelCountPerLanguage = 200;

        // 명예 투기장 오늘의 상대 리스트 갱신 횟수 최대치
        public const int HonorArenaMaxFreeMatchingListRefreshCount = 5;
        // 명예 투기장 오늘의 상대 리스트 갱신에 소요하는 젬 (한번 갱신시 2배 증가함)
        public const int HonorArenaMatchingListRefreshCostGem = 100;
        // 명예 투기장 최소 장득 포인트
        public const int HonorArenaMinimumPoint = 10;

        #region Api Version related
        public const string NewVersionString = "NEW";
        public const string OldVersionString = "OLD";
        #endregion Api Version related

        // 영웅 장비 슬롯 정보
        public static Inn.Network.API.Definitions.ItemGen.ItemSlotType[] HeroEquipmentSlotTypeInfo = new Inn.Network.API.Definitions.ItemGen.ItemSlotType[] {
            default(Inn.Network.API.Definitions.ItemGen.ItemSlotType),
            Inn.Network.API.Definitions.ItemGen.ItemSlotType.Weapon,
            Inn.Network.API.Definitions.ItemGen.ItemSlotType.Armor,
            Inn.Network.API.Definitions.ItemGen.ItemSlotType.Helmet,
            Inn.Network.API.Definitions.ItemGen.ItemSlotType.Gloves,
            Inn.Network.API.Definitions.ItemGen.ItemSlotType.Boots,
        };

        // 장비 해제 골드 비용
        public static int[] UnequipGoldCost = new int[] { 20000, 28000, 38000, 50000, 70000 };
    }

}
