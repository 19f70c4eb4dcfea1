using UnityEngine;
using System;
using System.Linq;
using System.IO;
using Inn.Network.API.Definitions.HonorArena.Core;
using System.Collections.Generic;

public class ClientConstants
{

	//=== Http Request Connection ===

	//FTP Server Address
	public const string FtpServerAddress = "https://cdn.example/";

	//Patch Target FileName
	public const string ClientPatchTargetFileNameDev = "patchlist_client_dev.txt";
	public const string ClientPatchTargetFileNameStage = "patchlist_client_stage.txt";
	public const string ClientPatchTargetFileNameQA = "patchlist_client_qa.txt";

    //Local Server Address
	public const string GameServerAPIBaseLocal = "http://localhost:12008";
	public const string ManagerServerAPIBaseLocal = "http://localhost:8080";
    public const string ChatServerAPIBaseLocal = "http://203.0.113.10:21080";

	//Dev Server Address
	public const string GameServerAPIBaseDev = "http://203.0.113.10:20080";
	public const string ManagerServerAPIBaseDev = "http://203.0.113.10:20088";
    public const string ChatServerAPIBaseDev = "http://203.0.113.10:21080";

	//QA Server Address
	public const string GameServerAPIBaseQA = "https://qa-webserver.example";
    public const string ManagerServerAPIBaseQA = "http://qa-manager.example:38301";
    public const string ChatServerAPIBaseQA = "http://qa-chatserver.example:8880";

	//Stage Server Address
    public const string GameServerAPIBaseStage = "https://stage-webserver.example";
    public const string ManagerServerAPIBaseStage = "http://stage-manager.example:38301";
    public const string ChatServerAPIBaseStage = "http://stage-chatserver.example:8880";

    //Rest API Http Methods
    public const string RestAPIPost = "POST";
	public const string RestAPIGet = "GET";
	public const string RestAPIPut = "PUT";

	//Json Request Http Header
	public const string HttpWebRequsetContentTypeHeaderName = "Content-Type";
	public const string HttpWebRequsetContentTypeValue = "application/json; charset=UTF-8";
	public const int HTTPRequestTimeOutSeconds = 60;
    public const int MaxRetryCount = 3;

    //Json Empty Data: request, response 공용
    public const string JsonDataEmptyData = "{}";


    //=== Prefab File Locations ===
    public const string PrefabLocationCoroutineMonoBehaviour = "System/CoroutineMonoBehaviour";
    public const string PrefabLocationTimeScaler = "System/TimeScaleController";
    public const string PrefabLocationInGameTimeEventManager = "System/InGameTimeEventManager";
    public const string PrefabLocationRealTimeEventManager = "System/RealTimeEventManager";

    public const string PrefabLocationPvpCameraBase = "System/PvpCameraBase";
    public const string PrefabLocationPvpAudioListnerBase = "System/PvpAudioListnerBase";
    public const string PrefabLocationLevelActorManager = "System/LevelActorManager";
    public const string PrefabLocationDungeonManager = "System/DungeonManager";
    public const string PrefabLocationFusionManager = "System/FusionManager";
    public const string PrefabLocationGenuineFusionManager = "System/GenuineFusionManager";
    public const string PrefabLocationHeroSpawnManager = "System/HeroSpawnManager";
    public const string PrefabLocationInnCitizenCountManager = "System/InnCitizenCountManager";
    public const string PrefabLocationMainCameraMoveControl = "System/MainCameraMoveControl";
    public const string PrefabLocationCameraShakingManager = "System/CameraShakingManager";

    public const string PrefabLocationDamageText = "UI2/DamageText";
    public const string PrefabLocationSkillNameText = "UI2/SkillNameText";

    public const string PrefabLocationWinGachaUnhiredInfo = "UI2/Window/Gacha/WinGachaUnhiredInfo";
    public const string PrefabLocationWinGachaRandomHireButton = "UI2/Window/Gacha/WinGachaRandomHireButton";

    public const string PrefabLocationWinGachaRandomAdvanceButton = "UI2/Window/Gacha/WinGachaRandomAdvanceButton";
    public const string PrefabLocationWinGachaRandomAdvanceRepeat10Button = "UI2/Window/Gacha/WinGachaRandomAdvanceRepeat10Button";

    public const string PrefabLocationWinGachaTargetAdvanceButton = "UI2/Window/Gacha/WinGachaTargetAdvanceButton";
    public const string PrefabLocationSpeechScriptUi = "UI2/SpeechScriptUi";


    public const string PrefabLocationInfiniteDungeonLobbyUi = "UI2/Dungeon/InfiniteDungeonLobbyUI";
    public const string PrefabLocationSkillCardUi = "UI2/SkillChain/SkillCardUI";
    public const string PrefabLocationDamageNum = "UI2/DamageNum";
    public const string PrefabLocationPvpExpectedRewardColItem = "UI2/Window/H07.WinPvpExpectedRewardColItem";

    public const string PrefabLocationEnhanceInfoBox = "UI2/Window/S01.EnhanceInfoBox";
    public const string PrefabLocationEnhanceInfoBoxWithStar = "UI2/Window/S02.EnhanceInfoBoxWithStar";
    public const string PrefabLocationEnhanceResultBox = "UI2/Window/S03.EnhanceResultBox";
    public const string PrefabLocationEnhanceResultBoxWithStar = "UI2/Window/S04.EnhanceResultBoxWithStar";

    public const string PrefabLocationHeadEventHPGaugeFriend = "UI2/HeadEvent/HPGaugeFriend";
    public const string PrefabLocationHeadEventHPGaugeEnemy = "UI2/HeadEvent/HPGaugeEnemy";
    public const string PrefabLocationHeadEventCombatCondition = "UI2/HeadEvent/CombatCondition";
    public const string PrefabLocationHeadEventSpeechBubble = "UI2/HeadEvent/SpeechBubble";
    public const string PrefabLocationHeadEventEmergencyCommission = "UI2/HeadEvent/EmergencyCommissionIndicator";
    public const string PrefabLocationHeadEventPalaceCommission = "UI2/HeadEvent/PalaceCommissionIndicator";
    public const string PrefabLocationHeadEventPeddler = "UI2/HeadEvent/PeddlerIndicator";
    public const string PrefabLocationHeadEventPeddlerComplete = "UI2/HeadEvent/PeddlerCompleteIndicator";
    public const string PrefabLocationHeadEventPeddlerOhtres = "UI2/HeadEvent/PeddlerOthersIndicator";
    public const string PrefabLocationHeadEventHarvestMaintenanceExpense = "UI2/HeadEvent/HarvestMaintenanceExpenseIndicator";
    public const string PrefabLocationHeadEventEvolutionCompleted = "UI2/HeadEvent/EvolutionCompletedIndicator";
    public const string PrefabLocationHeadEventSimpleStringEffect = "UI2/HeadEvent/SimpleStringEffectHeadEvent";

    public const string PrefabLocationInfiniteDungeonPlayingUICBEffectLabel = "UI2/Window/B08.CBEffectLine";

    public const string PrefabLocationHeadEventMercenaryTrade = "UI2/HeadEvent/MercenaryTradeIndicator";

    public const string PrefabLocationHeadEventBoostCooking = "UI2/HeadEvent/BoostCookingIndicator";
    public const string PrefabLocationHeadEventBoostModifyingItem = "UI2/HeadEvent/BoostModifyingItemIndicator";
    public const string PrefabLocationHeadEventBoostAlchemy = "UI2/HeadEvent/BoostAlchemyIndicator";
    public const string PrefabLocationHeadEventBoostFloorReinforce = "UI2/HeadEvent/BoostFloorReinforceIndicator";

    public const string PrefabLocationHeadEventHonorArenaWinner = "UI2/HeadEvent/HonorArenaWinnerIndicator";
    public const string PrefabLocationHeadEventHonorArenaEmptyWinner = "UI2/HeadEvent/HonorArenaEmptyWinnerIndicator";

    // AssetBunldes Path
    public const string AssetBundlePatchLocation = "/Patch/AssetBundles/";
    public const string AssetBundleTargetListDir = "/Patch/AssetList/";
    public const string AssetBundleTargetListFile_AtlasMaterial = "/Patch/AssetList/AtlasMaterial.xml";
    public const string AssetBundleTargetListFile_AtlasPrefab = "/Patch/AssetList/AtlasParefab.xml";
    public const string AssetBundleTargetListFile_FaceIconTexture = "/Patch/AssetList/FaceIconTexture.xml";
    public const string AssetBundleTargetListFile_HeroActorMaterial = "/Patch/AssetList/HeroActorMaterial.xml";
    public const string AssetBundleTargetListFile_HeroActorPrefab = "/Patch/AssetList/HeroActorPrefab.xml";
    public const string AssetBundleTargetListFile_HeroAnimation = "/Patch/AssetList/HeroAnimation.xml";
    public const string AssetBundleTargetListFile_ItemIconTexture = "/Patch/AssetList/ItemIconTexture.xml";
    public const string AssetBundleTargetListFile_LevelActorMaterial = "/Patch/AssetList/LevelActorMaterial.xml";
    public const string AssetBundleTargetListFile_LevelActorPrefab = "/Patch/AssetList/LevelActorPrefab.xml";
    public const string AssetBundleTargetListFile_LevelAnimation = "/Patch/AssetList/LevelAnimation.xml";
    public const string AssetBundleTargetListFile_SkillIconTexture = "/Patch/AssetList/SkillIconTexture.xml";
    public const string AssetBundleTargetListFile_Texture = "/Patch/AssetList/Texture.xml";
    public const string AssetBundleTargetListFile_AudioClip = "/Patch/AssetList/AudioClip.xml";
    public const string AssetBundleTargetListFile_Effect = "/Patch/AssetList/Effect.xml";
    public const string AssetBundleTargetListFile_TextAsset = "/Patch/AssetList/TextAsset.xml";

    public const string PrefabForPatchLocation = "/13.DynamicResources/";

    // CRC File Path
    public const string AssetCRCFileName_HeroActorPrefab = "CRC_HeroActorPrefabTable.txt";      //do not modify line
    public const string AssetCRCFileName_LevelActorPrefab = "CRC_LevelActorPrefabTable.txt";    //do not modify line
    public const string AssetCRCFileName_AtlasPrefab = "CRC_AtlasPrefabTable.txt";              //do not modify line
    public const string AssetCRCFileName_HeroActorMaterial = "CRC__TARGET__HeroActorMaterialTable.txt";
    public const string AssetCRCFileName_HeroAnim = "CRC__TARGET__HeroAnimTable.txt";
    public const string AssetCRCFileName_LevelAnim = "CRC__TARGET__LevelAnimTable.txt";
    public const string AssetCRCFileName_LevelActorMaterial = "CRC__TARGET__LevelActorMaterialTable.txt";
    public const string AssetCRCFileName_Atlas = "CRC__TARGET__AtlasTable.txt";
    public const string AssetCRCTargetMark = "_TARGET_";

    public const string DownloadedAssetPath = "/../DownloadedAssets/";

    public const string AnimationEventNameSuffix = "_event";

    // Asset Path
    public const string AssetRootPath = "Assets/";

    // for editor
    public const string CharacterActorPrefabLocationForEditor = "Assets/03.Prefabs/Character/";
    public const string CharacterActorPrefabLocation = "Assets/13.DynamicResources/Prefabs/Character/";
    public const string CharacterModelFBXLocation = "Assets/05.Models/Character/";
    public static string[] CharacterAnimationNames = { "Attack_01", "Attack_02", "BStand_01", "DownEnd_01", "DownLoop_01", "DownStart_01", "Hit_01", "Idle_01", "Run_01", "Run_02"
                                                    , "SitEnd_01", "SitLoop_01", "SitStart_01", "Stand_01", "Walk_01", "Walk_02", "Teleport_01"
                                                    , "TurnL_01", "TurnR_01", "SleepLEnd_01", "SleepLLoop_01", "SleepLStart_01", "SleepREnd_01", "SleepRLoop_01", "SleepRStart_01"
                                                    , "Drinking_01", "Skill_01", "Skill_02", "Skill_03", "Skill_04", "Skill_05", "SkillStart_01", "SkillLoop_01", "SkillEnd_01", "SkillStart_02", "SkillLoop_02", "SkillEnd_02"
                                                    , "SkillStart_03", "SkillLoop_03", "SkillEnd_03", "BattleCryEnd_01", "BattleCryLoop_01", "BattleCryStart_01", "FusionLoop_01", "FusionStart_01"
                                                    , "MineStart_01", "MineLoop_01", "MineEnd_01", "Stun_01", "MakingWalk_01", "Die_01",  "GetEng_01", "GiveEng_01", "Rank1SitLoop_01", "None", "LobbyPopupWaving_01", "LobbyPopupIdle_01" };   //see: the enum AnimationName in AssetBundleClipsAboutAnimationApplyingUtilModule.cs
    public static string[] CharacterEventAnimationNames = { "Attack_01_event", "Attack_02_event", "BStand_01_event", "DownEnd_01_event", "DownLoop_01_event", "DownStart_01_event", "Hit_01_event", "Idle_01_event", "Run_01_event", "Run_02_event"
                                                    , "SitEnd_01_event", "SitLoop_01_event", "SitStart_01_event", "Stand_01_event", "Walk_01_event", "Walk_02_event", "Teleport_01_event"
                                                    , "TurnL_01_event", "TurnR_01_event", "SleepLEnd_01_event", "SleepLLoop_01_event", "SleepLStart_01_event", "SleepREnd_01_event", "SleepRLoop_01_event", "SleepRStart_01_event"
                                                    , "Drinking_01_event", "Skill_01_event", "Skill_02_event", "Skill_03_event", "Skill_04_event", "Skill_05_event", "SkillStart_01_event", "SkillLoop_01_event", "SkillEnd_01_event", "SkillStart_02_event", "SkillLoop_02_event", "SkillEnd_02_event"
                                                    , "SkillStart_03_event", "SkillLoop_03_event", "SkillEnd_03_event", "BattleCryEnd_01_event", "BattleCryLoop_01_event", "BattleCryStart_01_event", "FusionLoop_01_event", "FusionStart_01_event"
                                                    , "MineStart_01_event", "MineLoop_01_event", "MineEnd_01_event", "Stun_01_event", "MakingWalk_01_event", "Die_01_event",  "GetEng_01_event", "GiveEng_01_event", "Rank1SitLoop_01_event", "None" };   //see: the enum AnimationName in AssetBundleClipsAboutAnimationApplyingUtilModule.cs

    // clips of the lobby pop-up NPCs (the mercenary broker), at the end of CharacterAnimationNames
    public enum CharacterAnimation
    {
        LobbyPopupWaving = 55,
        LobbyPopupIdle = 56,
    }

    public const string MaterialLocation = "/Materials/";
    public const string LevelActorPrefabLocationForEditor = "Assets/03.Prefabs/Level/";
    public const string LevelActorPrefabLocation = "Assets/13.DynamicResources/Prefabs/Level/";
    public const string LevelModelFBXLocation = "Assets/05.Models/Level/";
    public static string[] PropAnimationNames = { "Loop_01", "Run_01", "Start_01", "End_01", "BattleCry_01", "Drop_01", "Hit_01" };  //see: the enum PropAnimationName in AssetBundleClipsAboutAnimationApplyingUtilModule.cs
    public static string[] PropEventAnimationNames = { "Loop_01_event", "Run_01_event", "Start_01_event", "End_01_event", "BattleCry_01_event", "Drop_01_event", "Hit_01_event" };

    public const string AtlasPrefabLocationForEditor = "Assets/03.Prefabs/Atlas/";
    public const string AtlasPrefabLocation = "Assets/13.DynamicResources/Prefabs/Atlas/";
    public const string FaceIconTextureAssetPathForEditor = "Assets/04.Images/LInn_UI/UI_FaceIcons/";
    public const string SkillIconTextureAssetPathForEditor = "Assets/04.Images/LInn_UI/UI_SkillIcons/";
    public const string ItemIconTextureAssetPathForEditor = "Assets/04.Images/LInn_UI/UI_ItemIcons/";
    public const string TextureAssetPathForEditor = "Assets/04.Images/LInn_UI/UI_Textures/";

    public const string AudioEffectClipLocationForEditor = "Assets/06.Sounds/Effects";
    public const string AudioBGMClipLocationForEditor = "Assets/06.Sounds/BGMs";
    public const string AudioBGMTitleLocation = "BGMs/";

    public const string EffectLocationForEditor = "Assets/09.Effect/Prefabs/";

    public const string TextAssetSpecLocationForEditor = "Assets/10.Shared/Data/Resources/";
    public const string TextAssetLangSpecLocationForEditor = "Assets/10.Shared/Data/LangSpecs/Resources/";

    public const string CharacterPrefabSetName = "Set";

    public const string LevelPrefabSetSuffix = "_Set";

    public const string PrefabSuffix = ".prefab";
    public const string MaterialSuffix = ".mat";
    public const string TextureSuffix = ".png";
    public const string AudioClipSuffix = ".mp3";
    public const string TextSuffix = ".txt";

    public const string PropModelExportPath = "Assets/03.Prefabs/Resources/Prop/";
    public const string PropModelLoadPath = "Prop/";
    public const string PropModelSetSuffix = "Set";

    public const string EnhanceCostTextFormat = "{0:n0} {1}";

    public const string TimeFormat = "HH:mm:ss";

    public const string EffectAnimatorResourcesDirectoryName = "Animator/";

    public const string EffectAnimatorSetSuffix = "Set";

    public const string HeroSpecKeyColumn = "UniqueName";

    //=== INN Common ===
    public const float InnLevelHeight = 7.5f;
    public const float InnBottomDecoLevelHeight = 7.2f;

    public static Vector3 InnLevelCenterOffset = new Vector3(0f, InnLevelHeight / 2f, 0f);

    public const Inn.Network.API.Definitions.Types.LevelType LevelType_Inn = Inn.Network.API.Definitions.Types.LevelType.Inn;
    public const Inn.Network.API.Definitions.Types.LevelType LevelType_CasinoRoom = Inn.Network.API.Definitions.Types.LevelType.GameRoom;

    //=== Dungeon Common ===
    public const float DungeonFrameHeight = 0.5f;
    public const float DungeonLevelHeight = 8f;

    public static Vector3 InvalidPosition = Vector3.zero;

    public static Vector3 CameraInvisiblePosition = new Vector3(0f, -100f, 0f);

    public static Color[] HeroPinColors = new Color[] { Color.red, Color.green, Color.blue, Color.yellow, Color.magenta };

    public static Color superArmorColor = new Color(0f, 1f, 244f / 255f);

    //=== Character Picking Control ===
    #region

    public const float StayChance = 0.25f;   //warning:380p @ TacticsUpdate() in "DungeonHeroActor.cs"
    public const float IdleChance = 0.02f;   //warning: ditto
    public const float StandUpFromChairChance = 0.02f; //warning: ditto

    public const float walkChanceOnBattle = 0.0f;   //to set a hero halt in the middle of battle. warning: ditto

    public const int WanderingStayTickCount = 100;   //warning: 421p @ TacticsUpdate() in "DungeonHeroActor.cs"
    public const int AttackStayTickCount = 30;    //warning: ditto

    public const float RespawnTime = 3f;    //warning: 1631p @ SkillUpdate() in "HeroBattler.cs"
    #endregion

    //=== Battler/Skill ===
    #region
    public const float SkillInputTime = 0.3f;
    public const int SkillOverlapMax = 2;

    public const int BPCMax = 5;   //총 필요 ActionPoint

    public const long InvalidEventIndex = -1;

    public const int InvalidInternalID = 0;
    public const byte InvalidPinIndex = 0;
    public const byte MaxPinIndex = 3;

    public const int NotiMax = 5;
    public const int NotiIntervalX = 150;

    public const string EffectResourcesDirectoryName = "Effects/";
    public const string SoundPrefabDirectoryName = "Sound/";

    public const float MinimumDistanceOfNewTargetPosition = 2f;
    public const float WalkTargetPositionDistanceError = 0.01f;
    public const float RunTargetPositionDistanceError = 0.04f;

    private static System.Int64 TempID = -1;  // 음의 TempID (임시)

    public static Vector3 InnNotiGridAnchorPos = new Vector3(520f, 1161f, 0);
    public static Vector3 UserSKillManagerAnchorPos = new Vector3(0f, 0f, 0f);

    //UserSkillManager의 색상
    public static Color UserSwordRainGlowColorBase1 = new Color(1.0f, 0f, 0f);
    public static Color UserSwordRainGlowColorBase2 = new Color(1.0f, 0.5647059f, 0.5647059f);

    //SkillCoolGacgue의 Outline색상
    public static Color SkillCoolGagueGlowBaseColor = new Color(1.0f, 1.0f, 0f);

    public const float SkillCoolGagueGlowGreenDark = 150f;
    public const float SkillCoolGagueGlowGreenLight = 255f;
    public const float SkillCoolGagueGlowDelta = 5f;

    //스킬 발동시에 그 슬롯의 스킬버튼(Disabled 버튼제외)에 나오는 불꽃 이펙트의 이름
    public const string SkillButtonFireEffectNameBlue = "ActiveSkillButtonFireBlue_01";
    public const string SkillButtonFireEffectNameWhite = "ActiveSkillButtonFireWhite_01";
    public const string SkillButtonFireEffectNamePurple = "ActiveSkillButtonFirePurple_01";
    public const string SkillButtonFireEffectNameGreen = "ActiveSkillButtonFireGreen_01";
    public const string SkillButtonFireEffectNameRed = "ActiveSkillButtonFireRed_01";

    //마나부족으로 스킬발동이 안되는 경우에 그 슬롯의 스킬버튼에 나오는 효과이름 (현재 4종으로 나름대로 다양화시킨 상황임)
    public static string[] SkillButtonDisappearEffectNames = { "ActiveSkillButtonDisappear_01", "ActiveSkillButtonDisappear_02", "ActiveSkillButtonDisappear_03", "ActiveSkillButtonDisappear_04" };

    //각 던전종류별 웜홀의 Frame의 Outline의 색상
    public static Color NormalDungeonWormHoleFrameOutlineColor = new Color(201f / 255f, 37f / 255f, 161f / 255f);
    public static Color InfiniteDungeonWormHoleFrameOutlineColor = new Color(28f / 255f, 201f / 255f, 56f / 255f);
    public static Color RaidDungeonWormHoleFrameOutlineColor = new Color(20f / 255f, 118f / 255f, 201f / 255f);

    //각 던전종류별 웜홀의 Frame의 이펙트의 주광의 색상
    public static Color NormalDungeonWormHoleEffectMainLightColor = new Color(230f / 255f, 47f / 255f, 247f / 255f, 200f / 255f);
    public static Color InfiniteDungeonWormHoleEffectMainLightColor = new Color(100f / 255f, 247f / 255f, 74f / 255f, 200f / 255f);
    public static Color RaidDungeonWormHoleEffectMainLightColor = new Color(74f / 255f, 147f / 255f, 247f / 255f, 200f / 255f);

    public static Color HeroFaceIconGray = new Color(64f / 255f, 64f / 255f, 64f / 255f);

    #endregion

    //=== UiWinHeroDetail ===
    public static UnityEngine.Color UI_InnCustom_GemColor = new UnityEngine.Color(180f / 255f, 50f / 255f, 255f / 255f);

    //=== UI : Color Definitions ===
    public static Color TextColorOnBasicGauge = new Color(246f / 255f, 165f / 255f, 70f / 255f);

    public static Color TextColorInProgress = new Color(55f / 255f, 150f / 255f, 189f / 255f);
    public static Color TextColorRecruiting = new Color(196f / 255f, 46f / 255f, 46f / 255f);
    public static Color TextColorCompleted = new Color(134f / 255f, 189f / 255f, 55f / 255f);

    public static Color TextColorOnInfoLayer = new Color(86f / 255f, 54f / 255f, 28f / 255f);
    public static Color TextColorWhiteOnInfoLayer = new Color(255f/ 255f, 255f / 255f, 255f / 255f);
    public static Color TextColorRedOnInfoLayer = new Color(255f / 255f, 0f / 255f, 0f / 255f);
    public static Color TextColorYellowOnInfoLayer = new Color(255f / 255f, 255f / 255f, 0f / 255f);

    //=== HeadEvent ===
    public static Dictionary<HeadEventType, int> BaseMaxDepthOnTextures = new Dictionary<HeadEventType, int>()
    {
        { HeadEventType.HPGauge,            100 },
        { HeadEventType.CombatCondition,    200 },
        { HeadEventType.SpeechBubble,       300 },
        { HeadEventType.NotificationEffect, 0 },
        { HeadEventType.ButtonIndicator,    400 },
        { HeadEventType.SimpleStringEffect, 1 }
    };

    public static Color BedroomAPGaugeColorRed = new Color(255f / 255f, 36f / 255f, 0f / 255f);
    public static Color BedroomAPGaugeColorGreen = new Color(0f / 255f, 255f / 255f, 96f / 255f);
    public static Color BedroomAPGaugeColorBlue = new Color(0f / 255f, 128f / 255f, 255f / 255f);

    public static Color UiWinHeroDetailBackgroundColor = new Color(54f / 255f, 35f / 255f, 26f / 255f);

    //=== UI : Texts ===
    #region
    
    public const int HitChanceMin = 70;         // 명중율의 하한치
    public const int CriticalChanceMax = 70;    // 크리티컬율의 상한치  
    public const int BlockChanceMax = 70;       // 블록율의 상한치
    public const int MinDamage = 1;           // 데미지의 하한치  
    public const int DamageFactor = 5;

    #endregion

    #region === For UI (Players) ===
    
    public static Color TextColorForDungeonEnhanceInfoBox = new Color(202f / 255f, 202f / 255f, 202f / 255f);
    
    #endregion

    #region DEBUG

    public static float InnTrashDuration = 10f;
    #endregion

    public static System.Int64 GenerateTempID()
    {
        System.Int64 temp = ClientConstants.TempID;
        ClientConstants.TempID -= 1;

        return temp;
    }

    public const int UIMagnificationValue = 640;//현재 게임에서 매번 화면 해상도의 최대값이되는 지점을 이값으로 1.0에서 시작하여 배율을 제한해둔다

    public const int ClearDungeonByForceGemCost = 1;    //강제로 던전클리어

    public const int NumIconsInASingleInventoryRow = 6;     //6직렬 인벤토리에 표시되는 줄당 아이템 아이콘의 개수 

    public const float PartySelectionIconTweenTime = 0.15f;

    public const int StageCountsInANormalDungeon = 10;

    public const float CameraTweenTimeForInfiniteDungeonFocusingToNextStage = 0.5f;

    public const string TreasureBoxPropName = "Treasurebox_02";
    public const string BasementPropNamePrefix = "Ore_";

    public const string TreasureBoxMonsterName = "Mimic_01";
    public const string BByongHammerPropName = "BByongHammer_01";

    public const float ModuleDgnZDistance = 36f;

    public const string IntroBattleMainSpeakerName = "PcDragonSlayer_intro"; // A# 삽입스피커 !!!
    public const string IntroBattleDragonName = "EnBlueDragonT1_intro";
    public const string IntroBattleSubSpeakerName1 = "PcPaladin3A_intro";
    public const string IntroBattleSubSpeakerName2 = "PcArcher2A_intro";
    public const string IntroBattleSubSpeakerName3 = "PcHealer2A_intro";
    public const string IntroBattleExtraSpeakerName1 = "PcWarrior3_intro";
    public const string IntroBattleExtraSpeakerName2 = "PcWarrior2_intro";
    public const string IntroBattleExtraSpeakerName3 = "PcWarrior1_intro";
    public const string IntroBattleExtraSpeakerName4 = "PcWarrior4_intro";
    public const string IntroBattleDragonTacticsPhase2 = "Battle_FixedAttacker01_intro_phase2";
    public const string IntroBattleGoblinSpeakerName1 = "IceGoblin_01A_intro";
    public const string IntroBattleGoblinSpeakerName2 = "IceGoblin_02A_intro";

    public const int IntroBattleUserSkillNumber1 = 2;
    public const int IntroBattleUserSkillNumber2 = 7;
    public const int IntroBattleUserSkillNumber3 = 9;

    public const int NoblesseClickCount = 10;

    public const int DistanceSectionProgressPoint = 180;

    public const int CitizenCountMaxAtInit = 4;

    public const string SkillIconTypeStart = "SkillIcon_Start";
    public const string SkillIconTypeLink = "SkillIcon_Link";
    public const string SkillIconTypeEnchant = "SkillIcon_Enchant";
    public const string SkillIconCategoryAttack = "R";
    public const string SkillIconCategoryHeal = "B";
    public const string SkillIconCategoryBuff = "G";
    public const string SkillIconCategoryDebuff = "P";

    public const string SkillIconGlowTypeStart = "SkillIconGlow_Start";
    public const string SkillIconGlowTypeLink = "SkillIconGlow_Link";
    public const string SkillIconGlowTypeEnchant = "SkillIconGlow_Enchant";
    public const string SkillIconBackground = "InfiniteSkillIconBackground";

    public const string SkillChainEffect = "ChainNumber";
    public const string SkillChainEffect_Infinite = "ChainNumber_Infinite";

    public const string PrefabLocationDamageNumNormal = "WhiteNumUI";
    public const string PrefabLocationDamageNumNormalMonster = "RedNumUI";
    public const string PrefabLocationDamageNumCriticalMonster = "CriticalNumUI";
    public const string PrefabLocationDamageNumCriticalFriend = "WhiteCriticalNumUI";
    public const string PrefabLocationDamageNumRecover = "BlueNumUI";
    public const string PrefabLocationDamageNumDrain = "BlueNumUI";

    public const string PrefabLocationDamageTextMiss = "MissNumUI";
    public const string PrefabLocationDamageTextBlock = "BlockNumUI";

    public const string UI_InnCustom_LevelFloorText = "{0}F";
    public const string UI_InnCustom_EnhanceLevelText = "Lv {0}";
    public const string UI_InnCustom_LevelNameAndLevelText = "{0} Lv{1}";
    public const string UI_InnCustom_LevelFloorAndNameText = "{0}F {1}";
    public const string UI_InnCustom_EnhanceDurationText = "{0}{1}";
    public const string UI_SellEquipments_SelectedEquipmentsCount = "{0} / {1}";
    public const string UI_SellEquipments_SellingDuration = "{0:HH:mm:ss}";
    public const string UI_SellEquipments_PriceMultiplier = "{0:F1}";
    public const string UI_SellEquipments_Price = "{0}";
    public const string UI_CurPerTot_TextFormat = "{0}/{1}";
    public const string UI_SpriteName_GemIcon = "jewelicon";
    public const string UI_SpriteName_CoinIcon = "coinicon";
    public const string UI_SpriteName_MileageIcon = "mileageicon";
    public const string UI_SpriteName_Stamina = "staminaicon";
    public const string UI_SpriteName_FriendshipPoint = "friendshipicon";
    public const string UI_SpriteName_CashIcon = "UI_Icn_Exchange_01";
    public const string UI_SpriteName_ItemBoxIcon = "UI_Icn_ItemBox_01";
    public const string UI_SpriteName_InnIcon = "UI_Img_Inn_01";
    public const string UI_SpriteName_StarOn = "UI_Img_InfoStar_01";
    public const string UI_SpriteName_StarOff = "UI_Img_InfoStarBG_01";

    public const string VersionTextDev = "[Dev] ";
    public const string VersionTextStage = "[Stage] ";
    public const string VersionTextQA = "[QA] ";
    public const string VersionTextLocal = "[Local] ";

    public const int ScreenTargetWidth = 720;
    public const int ScreenTargetHeight = 1280;

    public const float MainCameraFov = 46.1f;

    public const string HeroGachaResultBackIconOverGrade5 = "ui_icon_bg_back_01";
    public const string DoWorkTacticsName = "DoWork";
    public const string BlacksmithBoxPropName = "Box_01";

    //===AssetBundle 로그 출력 Prefix===
    public const string AssetBundleLogPrefix = "[ASSETBUNDLE_LOG]";
    public const string AssetBundleBuildTargetPrefix = "[ASSETBUNDLE_BUILDTARGET]";
    public const string AssetBundleSuccessPrefix = "[ASSETBUNDLE_SUCCESS]";
    public const string AssetBundleErrPrefix = "[ASSETBUNDLE_ERR]";
    public const string AssetBundleLogModifyCountPrefix = "[ASSETBUNDLE_MODIFY_COUNT]";
    public const string AssetBundleLogSkipCountPrefix = "[ASSETBUNDLE_SKIP_COUNT]";
    public const string AssetBundleLogEmptyCountPrefix = "[ASSETBUNDLE_EMPTY_COUNT]";
    public const string AssetBundleLogErrCountPrefix = "[ASSETBUNDLE_ERR_COUNT]";

    //===AssetBundle AssetName Prefix===
    public const string AssetBundlePrefabPrefix = "prefab.";
    public const string AssetBundleAudioClipPrefix = "audioclip.";
    public const string AssetBundleMaterialPrefix = "material.";
    public const string AssetBundleAnimationPrefix = "animation.";
    public const string AssetBundleTexturePrefix = "texture.";
    public const string AssetBundleFaceIconTexturePrefix = "faceicon_texture.";
    public const string AssetBundleSkillIconTexturePrefix = "skillicon_texture.";
    public const string AssetBundleItemIconTexturePrefix = "itemicon_texture.";
    public const string AssetBundleTextPrefix = "text.";

    public const string AssetSuffix = ".unity3d";
    public const string AssetAnimSuffix = ".anim";
    public const string AssetMaterialSuffix = ".mat";

    public const int HeadEventMaxCountInALevel = 5;

    public const float WinPopUp2C1TimeN = 1f;

    public const string UIWinHeroDetailStatDotName_Enable = "UI_Img_Dot_01";
    public const string UIWinHeroDetailStatDotName_Disable = "UI_Img_Dot_02";

    public const string UISpriteBottomMenuNewItemIcon = "UI_Img_New_01";
    public const string UISpriteBottomMenuNewEventIcon = "UI_Img_New_02";

    // InfiniteDungeonPlayUIStatusNotify에 표시될 아이콘
    public const string UISpriteDungeoPlayStatusNotify_Failed = "UI_Btn_Failed_01";
    public const string UISpriteDungeoPlayStatusNotify_Reward = "UI_Btn_Reward_01";
    public const string UISpriteDungeoPlayStatusNotify_Playing_Special = "UI_Btn_Adventure_01";
    public const string UISpriteDungeoPlayStatusNotify_Playing_Scenario = "UI_Btn_Scenario_01";
    public const string UISpriteDungeoPlayStatusNotify_Closed = "UI_Btn_Close_01";

    // NumberFormatTable
    public const string PrintCommaPerEvery1000 = "{0:###,###,###,##0}";

    // Spec Names
    public const string SpecName_PropActorSpec = "PropActorSpec_Data";  //see: WinHeroDebug.cs
    public const string SpecName_SoundSpec_SoundSourceSetting = "SoundSpec_Settings"; //see: WinOptionMenu.cs
    public const string SpecName_HeroActorSpec = "HeroActorSpec_Data";
    public const string SpecName_HeroActorPrefabSpec = "HeroActorPrefabSpec_Data";
    public const string SpecName_LangSpec_HeroName = "LangSpecHeroName_Data";
    public const string SpecName_LangSpec_HeroDesc = "LangSpecHeroDesc_Data";
    public const string SpecName_LangSpec_ItemName = "LangSpecItemName_Data";
    public const string SpecName_LangSpec_InformationDesc = "LangSpecInformation_Data";
    public const string SpecName_LangSpec_HeroPersonalityName = "LangSpecHeroPersonalityName_Data";
    public const string SpecName_LangSpec_HeroPersonalityDesc = "LangSpecHeroPersonalityDesc_Data";
    public const string SpecName_LangSpec_SkillName = "LangSpecSkillName_Data";
    public const string SpecName_LangSpec_SkillDesc = "LangSpecSkillDesc_Data";
    public const string SpecName_LangSpec_Stat = "LangSpecStat_Data"; //see: UiWinHeroDetail.cs
    public const string SpecName_LangSpec_Location = "LangSpecLocation_Data"; //see: UiWinHeroDetail.cs
    public const string SpecName_LangSpec_MessageTemplate = "LangSpecMessageTemplate_Data";
    public const string SpecName_LangSpec_StageNameScenario = "LangSpecStageNameScenario_Data";
    public const string SpecName_LangSpec_StageNameGuerrilla = "LangSpecStageNameGuerrilla_Data";
    public const string SpecName_LangSpec_StageNameWeekly = "LangSpecStageNameWeekly_Data";
    public const string SpecName_LangSpec_StageNameAdvent = "LangSpecStageNameAdvent_Data";
    public const string SpecName_LangSpec_DungeonTitleNameWeekly = "LangSpecTitleNameWeekly_Data";


    public const string SpecName_LangSpec_MenuItem = "LangSpecMenuItem_Data";
    public const string SpecName_LangSpec_MenuCategory = "LangSpecMenuCategory_Data";
    public const string SpecName_LangSpec_MercenaryBroker = "LangSpecMercenaryBroker_Data";

    public const string SpecName_LangSpec_AttendUiName = "LangSpecAttendUiName_Data";
    public const string SpecName_LangSpec_ItemKind = "LangSpecItemKind_Data";
    public const string SpecName_LangSpec_FormationUiName = "LangSpecFormationUiName_Data";
    public const string SpecName_LangSpec_Speech = "LangSpecSpeech_Data";
    public const string SpecName_LangSpec_LevelActorName = "LangSpecLevelActorName_Data";
    public const string SpecName_LangSpec_Intro = "LangSpecIntro_Data";
    public const string SpecName_LangSpec_Tip = "LangSpecTip_Data";
    public const string SpecName_LangSpec_Advent = "LangSpecAdvent_Data";
    public const string SpecName_LangSpec_MainQuestContent = "LangSpecMainQuestLockContent_Data";
    public const string SpecName_LangSpec_StoryScript = "LangSpecStoryScript_Data";
    public const string SpecName_LangSpec_EventReward = "LangSpecEventReward_Data";

    public const float InvalidCamerPositionY = float.PositiveInfinity;

    public const int TotalDungeonCount__DEBUG = 8;

    public const float DungeonRecallTime = 3.0f;

    public const float WallPosXMax = 6f;
    public const float WallPosXMin = -6f;
    public const float WallPosZMax = 11f;
    public const float WallPosZMin = 1f;

    public const float RelayTargetTransitionTimeInS = 0.3f;

    public const string Tactics_UnhiredEntering = "UnhiredEntering";
    public const string Tactics_EvolutionHeroEntering = "EvolutionHeroEntering";
    public const string Tactics_DeliveryManEntering = "DeliveryManEntering";
    public const string Tactics_GachaHeroLeaving = "GachaHeroLeaving";

    public const string Tactics_InnLeaving = "InnLeaving";
    public const string Tactics_InnLeavingRun = "InnLeavingRun";
    public const string Tactics_CitizenEntering = "CitizenEntering";
    public const string Tactics_NewlyActivatedHeroFromRight = "NewlyActivatedHeroFromRight";
    public const string Tactics_NewlyActivatedHeroFromLeft = "NewlyActivatedHeroFromLeft";

    //See: SpawnLocationIndicator.SpawnDirection.Right_ToInnCenter, Left_ToInnCenter 
    public const string Tactics_NewlyActivatedHeroFromRightForCollisionTest = "NewlyActivatedHeroFromRightForCollisionTest";       // MonsterActor
    public const string Tactics_NewlyActivatedHeroFromLeftForCollisionTest = "NewlyActivatedHeroFromLeftForCollisionTest";         // MonsterActor

    public const string Tactics_GenuineFusionLeft = "GenuineFusionLeft";
    public const string Tactics_GenuineFusionRight = "GenuineFusionRight";

    public const string Tactics_FusionLeft = "FusionLeft";
    public const string Tactics_FusionRight = "FusionRight";
    public const string Tactics_FusionMain = "FusionMain";
    public const string Tactics_NewlyActivatedHeroFromLeftForFusion = "NewlyActivatedHeroFromLeftForFusion";

    public const string Tactics_BedroomUser = "BedroomUser";
    public const string Tactics_BedroomLeaving = "InnLeaving";        // use broilerplate in InnLeaving for a right javelin

    public const string Tactics_Labor_Restaurant = "Labor_Restaurant";
    public const string Tactics_Labor_Blacksmith = "Labor_Blacksmith";
    public const string Tactics_Labor_EnhancingLevel = "Labor_EnhancingLevel";

    public const string Tactics_Laber_Alchemy = "Labor_AlchemyRoom";

    public const string Tactics_InnSpawn = "InnSpawnMonster";
    public const string Tactics_DestroySelf = "DestroySelf";

    public const float NoblesseAppearanceChance = 0.03f;

    public const float FrontAngleY = 180f;

    public const int DoorLeftIndex = 0;
    public const int DoorRightIndex = 1;

    public const int WeaponLeftIndex = 0;
    public const int WeaponRightIndex = 1;

    public const float MaxWaitTimeForBattle = 10f;      //A_Noble, MUST MODIFY FROM STAGELIST.TABLE

    public const string GoldEffectName_More10 = "Gold_01";
    public const string GoldEffectName_Less10 = "Gold_02";

    public const int FingerWakeUpCount = 10;

    public const string LevelBasicStandAnimationNameSuffix = "_Basic_Stand_01";

    public const float FusionSubjectTimeLimit = 4.0f;
    public const float FusionSubjectTimeLimitForTheLastOne = 2.0f;

    public const float FusionSubjectColorTimeLimit = 2.0f;

    public const float FusionHideWaitTimeBase = 2f;
    public const float FusionInitWaitTimeBaseLong = 1f;
    public const float FusionInitWaitTimeBaseShort = 0.3f;

    public const string UserSkillName_Potion = "UserPotion";        // warning: DO NOT USE FOR OTHER SKILL NAME
    public const int UserSkillPosition_Potion = 5;                  // warning: DO NOT USE FOR OTHER SKILL

    public const float ReadySkillColorDelta = 0.02f;

    public const float RestoreDeathColorDelay = 2.8f;

    public const float StandUpFromDungeonPortalDistancePerSecDefault = 5f;

    public const float FlyingFromPortalChance = 0.1f;
    public const float FlyingFromPortalDistancePerSecDefault = 8f;

    public const float UserSwordRainBaseHeightInDungeon = 5f;
    public const float UserSwordRainBaseHeightInPvP = 10f;

    public const float WaitingRatioToAutoEarning = 0.1f;    // 휴식 게이지가 회복 전체 시간의 10% 이상 남아있으면 자동화 이벤트 안 띄우기.

    public const int MaxChatMessageHolderCount = 30;

    #region PvP
    public const float PvPHPFactor = 7.5f;
    public const float PvPDefenceFactor = 1.0f;
    public const float PvPAttackFactor = 1.0f;
    public const float PvPHealFactor = 4.5f;
    #endregion

    public const float HitEffectBasePositionHeightOffset = 1.47f;   // is calculated from the average of the UserDragonSlayer's head

    public const int DropPropPercentOnWalking = 20;   //warning: 420p @ TacticsUpdate() in "DungeonHeroActor.cs"
    public const int DropPropPercentOnDrinking = 30;    //warning: ditto
    public const int DropPropPercentOnPicking = 10;     //warning: ditto
    public const int DropPropPercentOnPickingGold = 5;     //warning: ditto
    public const int DropPropPercentOnPickingGem = 50;     //resmp warning: props should not be picked by enemies

    public const int MonsterMaxLevel = 220;

    public const int WorkBoostCheckPeriod = 2;
    public const int WorkBoostablePercentage = 10;
    public const int WorkBoostEventDuration = 30;

    public const float BoostAnimSpeed = 10f;

    public const string ActivatedButtonSpriteName = "ui_img_button_divide";
    public const string ActivatedButtonSpriteName2 = "ui_img_button_divide2";
    public const string ActivatedButtonSpriteName_Red = "ui_img_button_small_r";
    public const string DeactivatedButtonSpriteName = "ui_img_button_divide_off";
    public const string UnavailableFormationBackgroundSpriteName = "ui_img_itemslot_gray";

    public const string FormationBackgroundSpriteName = "ui_img_itemslot";

    public const string FormationNameFormat = "Lv.{0} {1}";

    public const string BlueFormationNameFormat = "[{2}]LV.{0} {1}[-]";

    public const int StageCountInDungeon = 45;

    public const float InnEventFocusTweenTimeMaxInSeconds = 0.5f;
    public const float InnEventFocusTweenTimeMinInSeconds = 0.1f;
    public const float InnEventFocusTweenTimeDecreasing = 0.1f;

    public const float InnEventFocusAlphaMaxBegin = 0.5f;
    public const float InnEventFocusAlphaMaxIncreasing = 0.1f;
    public const float InnEventFocusAlphaMinRatio = 0.2f;

    /// <summary>
    /// 초월 퀘스트 번호.
    /// </summary>
    public const int TranscendenceMainQuestIndex = 22;

    /// <summary>
    /// 젬 수집 이벤트 노티 표시를 위한 유니크네임 최종 값.
    /// </summary>
    public const int CollectItemEventNoticeUniqueIndex = 7;

    /// <summary>
    /// 대장간에서 한번에 만들 수 있는 재료의 최대 개수.
    /// </summary>
    public const int BlacksmithMaterialEventMaxCount = 10;

    /// <summary>
    /// 우편함을 몇 분마다 업데이트 할 것인지.
    /// </summary>
    public const double MailBoxUpdateIntervalMinutes = 5.0;

    /// <summary>
    /// Item Market - Cash Shop
    /// </summary>
    public const string LocationCashShop = "cash_shop";

    /// <summary>
    /// Honor Arena - Honor Shop
    /// </summary>
    public const string LocationHonorShop = "honor_shop";
    
    /// <summary>
    /// 대장간 키
    /// </summary>
    public const string LocationBlacksmith = "blacksmith";
    
    /// <summary>
    /// 서버와 시간 체크할 때 보정 시간.
    /// 이것 보다 작으면 중지
    /// </summary>
    public const int StaminaSyncDiffCorrectionSeconds = 2;

    /// <summary>
    /// 절대자의 아레나 서든 데스 시작 시간
    /// </summary>
    public const int ArenaSuddenDeathBeginTimeInMinutes = 4;

    /// <summary>
    /// 절대자의 아레나 서든 데스시 캐릭터 공격력 상승 배율
    /// </summary>
    public const float ArenaSuddenDeathAttackUpCoefficient = 2f;

    /// <summary>
    /// 절대자의 아레나 서든 데스시 캐릭터 회복량 감소 배율
    /// </summary>
    public const float ArenaSuddenDeathHealUpCoefficient = 0.5f;

    /// <summary>
    /// 성장 패키지 상품 구매 이벤트 노티 표시를 위한 유니크네임 최종 값.
    /// </summary>
    public const int GrowthPackageNoticeUniqueIndex = 4;
}
