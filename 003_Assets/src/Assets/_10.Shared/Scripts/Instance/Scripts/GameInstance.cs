using LT.Tools;
using Assets._02.Scripts.Chat;
using Assets._02.Scripts.Network;
using Inn.Base.Common.Spec;
using Inn.Client.Network;
using Inn.Client.Network.RawClients;
using Inn.Client.Network.Services;
using Inn.Core.Rules.Types;
using Inn.Core.Apis.Types;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System;
using System.Collections;
using UnityEngine;
using gartaVel.Engine;
using gartaVel.Engine.Log;
using gartaVel.Engine.SwearFilters;
using gartaVel.Engine.Time;
using Assets._10.Shared.Scripts.Spec;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers;

/// <summary>
/// 리소스를 제외한 일반적인 싱글톤입니다.
/// </summary>
public class GameInstance : MonoBehaviour
{
#region 외부 종속성

    /// <summary>
    /// 클라이언트 언어
    /// </summary>
    public LanguageType Language { get; set; }

    /// <summary>
    /// API서버 버전정보 
    /// </summary>
    public VersionInfo GetVersionInfo()
    {
        // Each call builds a new VersionInfo. It is passed to every NetworkEnvironment created in
        // this class.
        return new VersionInfo
        {
            MajorVersion = 1,
            MinorVersion = 0,
            BinaryRevision = 26010,
            AssetRevision = 0,
            ProtocolCRC = 2441364974,
        };
    }

#endregion

#region 바이너리 그룹
    #region Singleton
    /// <summary>
    /// 파괴되었는가
    /// </summary>
    static bool isDestroyed;

    /// <summary>
    /// 인스턴스 접근
    /// </summary>
    public static GameInstance Instance
    {
        get
        {
            // In play mode, a missing object means either OnDestroy already ran (return null) or
            // no Initialize* method has run yet (throw). In edit mode the first access builds
            // everything through InitializeForExporters, including all specs.
            if (GameInstanceObject == null)
            {
                if (Application.isPlaying)
                {
                    // isDestroyed is static and ClearGameInstance does not reset it. After
                    // destruction, later accesses during play return null instead of throwing, so
                    // code that runs during teardown must check for null.
                    if (isDestroyed) return null;
                    throw new Exception("Gameinstance cannot be accesed before MainTitlePanel is awakened.");
                }
                else
                {
                    InitializeForExporters();
                }
            }

            // This returns the static instance field. InitializeBase sets it together with
            // GameInstanceObject, and ClearGameInstance clears both together.
            return instance;
        }
    }

    /// <summary>
    /// Only ResetNetworkEnvironment sets this, together with the new server.
    /// </summary>
    public bool IsAppleReview = false;

    /// <summary>
    /// 채팅
    /// </summary>
    public Chat Chat { get; private set; }

    /// <summary>
    /// 네트워크 API
    /// </summary>
    public NetworkAPI Network
    {
        get
        {
            // networkEnvironment is built only on the InitializeForMainGame path, or by
            // ResetNetworkEnvironment. Exporter and test initialization leave it null, so Network
            // throws NullReferenceException there.
            return networkEnvironment.NetworkAPI;
        }
    }

    /// <summary>
    /// 로그인 플랫폼
    /// </summary>
    public PlatformTypes PlatformType { get; private set; }

    /// <summary>
    /// PlatformType is set before the chat call. Because InitializeChat throws on a second call,
    /// this method can succeed only once per GameInstance.
    /// </summary>
    public void IntializeLoginAfter(PlatformTypes platform, string accessToken, long userID, string userName)
    {
        PlatformType = platform;
        InitializeChat(platform, accessToken, userID, userName);
    }

    public void InitializeChat(PlatformTypes platform, string accessToken, long userID, string userName)
    {
        // Chat is created once. Nothing in this class clears it, so a second call always throws.
        if(Chat == null)
            Chat = new Chat(platform, accessToken, userID, userName);
        else
        {
            throw new Exception("Chat Initialize가 두 번 호출되었습니다.");
        }
    }
    #endregion

    #region 스펙
    /// <summary>
    /// This is raised at the end of InitializeEtcs, so only the main-game and skill-test paths fire
    /// it. Being static, its subscribers survive ClearGameInstance and are called again on the next
    /// initialization.
    /// </summary>
    public static event Action Initialized;
    /// <summary>
    /// 스테이지 스펙 가져옴
    /// </summary>
    public StageSpecManager GetStageSpecManager(StageType type)
    {
        // Only Dungeon and Advent are mapped. Every other StageType returns null, so callers must
        // check the result.
        switch (type)
        {
            case StageType.Dungeon:
                return ScenarioDungeonStageSpec;
            case StageType.Advent:
                return AdventDungeonStageSpec;
            default:
                return null;
        }
    }


    /// <summary>
    /// 몸빵용 히어로들 기물용 걍 생성
    /// </summary>
    public ClearBuffSpecManager ClearBuffSpecManager;

    #region HeroSpec
    /// <summary>
    /// 히어로 스펙
    /// </summary> 
    public HeroSpecManager HeroSpec;

    /// <summary>
    /// 히어로 액터 스펙
    /// </summary>
    public HeroActorSpecManager HeroActorSpec;

    /// <summary>
    /// 히어로 액터 프리팹 스펙
    /// </summary>
    public HeroActorPrefabSpecManager HeroActorPrefabSpec;
    #endregion
    
    /// <summary>
    /// 프롭 액터 스펙
    /// </summary>
    public PropActorSpecManager PropActorSpec;
    #region  SkillSpec
    /// <summary>
    /// 스킬 스펙
    /// </summary>
    public SkillSpecManager SkillSpec;

    /// <summary>
    /// 패시브 스킬 스펙
    /// </summary>
    public PassiveSkillSpecManager PassiveSkillSpec;

    #endregion
    /// <summary>
    /// 히어로 이름 언어 스펙
    /// </summary>
    public LangSpecManager HeroNameLangSpec;

    /// <summary>
    /// 아이템 이름 언어 스펙
    /// </summary>
    public ItemNameLangSpecManager ItemNameLangSpec;

    /// <summary>
    /// 스킬 이름 언어 스펙
    /// </summary>
    public LangSpecManager SkillNameLangSpec;

    /// <summary>
    /// 히어로 상세정보 언어 스펙
    /// </summary>
    public LangSpecManager HeroDescLangSpec;

    /// <summary>
    /// 스킬 상세정보 언어 스펙
    /// </summary>
    public LangSpecManager SkillDescLangSpec;

    /// <summary>
    /// 정보표시창 내용 언어 스펙
    /// </summary>
    public LangSpecManager InformationLangSpec;
    #region HeroPersonality
    /// <summary>
    /// 히어로 성격 이름 언어 스펙
    /// </summary>
    public LangSpecManager HeroPersonailtyNameLangSpec;

    /// <summary>
    /// 히어로 성격 상세정보 언어 스펙
    /// </summary>
    public LangSpecManager HeroPersonailtyDescLangSpec;
    #endregion
    /// <summary>
    /// 상태 이름 스펙
    /// </summary>
    public StatNameLangSpecManager StatNameSpec;

    /// <summary>
    /// 공지 템플릿
    /// </summary>
    public LangSpecManager MessageTemplateNameLangSpec;

    /// <summary>
    /// 지점 이름
    /// </summary>
    public LangSpecManager LocationNameLangSpec;

    #region LangSpecStageName
    /// <summary>
    /// 시나리오 던전 이름 언어 스펙
    /// </summary>
    public LangSpecManager StageNameScenarioLangSpec;
    /// <summary>
    /// 게릴라 던전 이름 언어 스펙
    /// </summary>
    public LangSpecManager StageNameGuerrillaLangSpec;
    /// <summary>
    /// 주간 던전 이름 언어 스펙
    /// </summary>
    public LangSpecManager StageNameWeeklyLangSpec;
    /// <summary>
    /// 강림 이벤트 던전 이름 언어 스펙
    /// </summary>
    public LangSpecManager StageNameAdventLangSpec;
    #endregion
    /// <summary>
    /// 인트로 언어 스펙
    /// </summary>
    public LangSpecManager IntroLangSpec;
    /// <summary>
    /// 주간 던전 이름 타이틀 언어 스펙
    /// </summary>
    public LangSpecManager DungeonTitleNameWeeklyLangSpec;

    /// <summary>
    /// 메뉴 카테고리 언어 스펙
    /// </summary>
    public LangSpecManager MenuCategoryLangSpec;

    /// <summary>
    /// 메뉴 아이템 언어 스펙
    /// </summary>
    public LangSpecManager MenuItemLangSpec;
    
#region 퀘스트 스펙
    /// <summary>
    /// 미션(퀘스트) 설명용 언어 스펙
    /// </summary>
    public LangSpecManager QuestMissionTextLang;
    /// <summary>
    /// 성취(퀘스트) 설명용 언어 스펙
    /// </summary>
    public LangSpecManager QuestAchievementTitleLang;
#endregion

#region 주점 의뢰 스펙
    /// <summary>
    /// 펍 요청 타이틀 언어 스펙
    /// </summary>
    public LangSpecManager PubRequestTitleLang;

    /// <summary>
    /// 펍 요청 설명 언어 스펙
    /// </summary>
    public LangSpecManager PubRequestDescLang;

    /// <summary>
    /// 펍 요청자 언어 스펙
    /// </summary>
    public LangSpecManager PubRequestClientLang;

    /// <summary>
    /// 펍 요청 조건 언어 스펙
    /// </summary>
    public LangSpecManager PubRequestConditionLang;
#endregion

    

#region 레벨 연출 스펙
    /// <summary>
    /// 레벨안의 스토리스크립트 언어스펙
    /// </summary>
    public LangSpecManager StoryScriptLang;
#endregion

#region 정보창 스펙 잠금해금부분
    /// <summary>
    /// 히어로 클래스 타입 타이틀 언어 스펙
    /// </summary>
    public LangSpecManager HeroClassTypeNameLang;

    /// <summary>
    /// 히어로 클래스 타입 설명 언어 스펙
    /// </summary>
    public LangSpecManager HeroClassTypeDescNameLang;

    /// <summary>
    /// 호감도 상승 타입 타이틀 언어 스펙
    /// </summary>
    public LangSpecManager AttendUiNameLang;

    /// <summary>
    /// 오덕 시스템 타이틀 언어 스펙
    /// </summary>
    public LangSpecManager FormationUiNameLang;
#endregion
    
#region LocalStatic
    /// <summary>
    /// 캐시샵 스펙
    /// </summary>
    public LangSpecManager CashShopLang;

    /// <summary>
    /// 숙소 스펙
    /// </summary>
    public LangSpecManager InnManagementLang;
    /// <summary>
    /// 아이템 종류
    /// </summary>
    public LangSpecManager ItemKindLang;

    /// <summary>
    /// 대사
    /// </summary>
    public LangSpecManager SpeechLang;

    /// <summary>
    /// 전투레벨의 이름
    /// </summary>
    public LangSpecManager LevelActorNameLang;

    /// <summary>
    /// 플레이 팁
    /// </summary>
    public LangSpecManager PlayTipLang;

    /// <summary>
    /// 메인 퀘스트 컨텐츠 개방 설명
    /// </summary>
    public LangSpecManager MainQuestContentLang;
#endregion

    /// <summary>
    /// 욕설 필터
    /// </summary>
    public SwearFilter SwearFilter; 

    #region 곰용대원들 그룹
    /// <summary>
    /// 플레이어 레벨 스펙
    /// </summary>
    public PlayerLevelSpecManager PlayerLevelSpec;

    /// <summary>
    /// 진화 스펙
    /// </summary>
    public HeroEvolutionSpecManager HeroEvolutionSpec;

    /// <summary>
    /// 단련 스펙
    /// </summary>
    public HeroReinforceSpecManager HeroReinforceSpec;

    /// <summary>
    /// 스토리 스크립트 스펙
    /// </summary>
    public StoryScriptSpecManager StoryScriptManager;

    
    /// <summary>
    /// 정식대전 업적 Spec
    /// </summary>
    public DuelSpecManager DuelSpecManager;

    /// <summary>
    /// 숙소 배경 꾸미기 Spec
    /// </summary>
    public BedroomSpecManager BedroomSpecManager;

    /// <summary>
    /// 숙소 히어로 잠금해제 Spec
    /// </summary>
    public InnOwnerRoomSpecManager InnOwnerRoomSpecManager;

    /// <summary>
    /// 숙소 훈련소 교육 Spec
    /// </summary>
    public TrainingRoomSpecManager TrainingRoomSpecManager;

    /// <summary>
    /// 스킬 레벨업 Spec
    /// </summary>
    public SkillLevelUpSpecManager SkillLevelUpSpecManager;
    #endregion


    /// <summary>
    /// 레벨업 스펙
    /// </summary>
    public LevelUpSpecManager LevelUp;

    /// <summary>
    /// 레벨 스펙
    /// </summary>
    public LevelActorSpecManager LevelSpec;

    /// <summary>
    /// 시나리오 던전 스테이지 스펙
    /// </summary>
    public ScenarioDungeonStageSpecManager ScenarioDungeonStageSpec;

    /// <summary>
    /// 주간 던전 스테이지 스펙
    /// </summary>
    public WeeklyDungeonStageSpecManager WeeklyDungeonStageSpec;

    /// <summary>
    /// 게릴라 던전 스테이지 스펙
    /// </summary>
    public GuerrillaDungeonStageSpecManager GuerrillaDungeonStageSpec;

    /// <summary>
    /// 강림 던전 스테이지 스펙
    /// </summary>
    public AdventDungeonStageSpecManager AdventDungeonStageSpec;

    /// <summary>
    /// 웨이브 스펙
    /// </summary>
    public WaveSpecManager WaveSpec;

    /// <summary>
    /// 스테이지 클리어 정보 매니저
    /// </summary>
    public StageClearInfoManager StageClearInfoManager;

    /// <summary>
    /// 주간 던전 클리어 정보 매니저
    /// </summary>
    public WeeklyDungeonDataManager WeeklyDungeonDataManager;

    /// <summary>
    /// 게릴라 던전 클리어 정보 매니저
    /// </summary>
    public GuerrillaDungeonDataManager GuerrillaDungeonDataManager;

    /// <summary>
    /// 강림 던전 클리어 정보 매니저
    /// </summary>
    public AdventDungeonDataManager AdventDungeonDataManager;

    #region 아이템
    /// <summary>
    /// 아이템 생성 스펙
    /// </summary>
    public ItemGenSpecManager ItemGenSpec;

    /// <summary>
    /// 버프 스펙 초기화
    /// </summary>
    public BuffSpecManager BuffSpecManager;

    /// <summary>
    /// 아이템 드랍 셋 스펙
    /// </summary>
    public ItemDropSetSpecManager ItemDropSetManager;
    /// <summary>
    /// 대형전술 스펙
    /// </summary>
    public TacticsSpecManager TacticsManager;
    #endregion

    /// <summary>
    /// 미션(퀘스트/일반) 스펙
    /// </summary>
    public QuestSpecManager QuestSpecManager;
    /// <summary>
    /// 캐시샵 스펙
    /// </summary>
    public CashShopSpecManager CashShopSpecManager;
#region 탐색 용병소
    /// <summary>
    /// 탐색 스펙
    /// </summary>
    public ExplorationSpecManager ExplorationSpec;

    /// <summary>
    /// 용병소 스펙
    /// </summary>
    public MercenaryBrokerSpecManager MercenaryBrokerSpec;

    /// <summary>
    /// 용병소 언어 스펙
    /// </summary>
    public LangSpecManager MercenaryBrokerLang;
#endregion
    /// <summary>
    /// 대사창애니메이션 대사 스펙 
    /// </summary>
    public SpeechSpecManager SpeechSpecManager;

    /// <summary>
    /// 전보점수 스펙 추가
    /// </summary>
    public BattlePointSpecManager BattlePointSpecManager;

    /// <summary>
    /// 기타 상수대체문자열
    /// </summary>
    public ConstStringDataSpecManager ConstStringDataSpecManager;

    /// <summary>
    /// BGM 세팅 스펙 추가
    /// </summary>
    public BGMSpecManager BGMSpecManager;

    /// <summary>
    /// 소스 세팅 스펙 추가
    /// </summary>
    public SoundSourceSettingSpecManager SoundSourceSettingSpecManager;

    /// <summary>
    /// 레벨 픽킹 사운드 스펙
    /// </summary>
    public LevelPickingSoundSpecManager LevelPickingSoundSpecManager;

    /// <summary>
    /// 설정창 - 카테고리 스펙
    /// </summary>
    public MenuCategorySpecManager MenuCategorySpec;

    /// <summary>
    /// 설정창 - 아이템 스펙
    /// </summary>
    public MenuItemSpecManager MenuItemSpec;

    /// <summary>
    /// 게임방 관리자
    /// </summary>
    public GameRoomManager GameRoomManager;

    /// <summary>
    /// 전투 정보 매니저
    /// </summary>
    public BattleInfoManager BattleInfoManager;

    /// <summary>
    /// 탐색 매니저
    /// </summary>
    public ExplorationManager ExplorationManager;

    /// <summary>
    /// 명예의 전장 공적치 매니저
    /// </summary>
    public HonorArenaBoastingManager HonorArenaBoastingManager;

    /// <summary>
    /// 명예의 전장 룬 상점 매니저
    /// </summary>
    public HonorArenaGrandSlamRuneShoppingManager HonorArenaGrandSlamRuneShoppingManager;
    /// <summary>
    /// 용병소 매니저
    /// </summary>
    public MercenaryBrokerManager MercenaryBrokerManager;

    /// <summary>
    /// 숙소 스펙
    /// </summary>
    public InnManagementSpecManager InnManagementSpecManager;

    public AttendSpecManager AttendSpecManager;

    /// <summary>
    /// 대장간 스펙
    /// </summary>
    public BlacksmithSpecManager BlacksmithSpecManager;

    /// <summary>
    /// 로비 스펙
    /// </summary>
    public LobbySpecManager LobbySpecManager;

    /// <summary>
    /// 인트로 스펙
    /// </summary>
    public IntroSceneSpecManager IntroSceneSpecManager;
#region 이벤트 스펙
    /// <summary>
    /// 융합 이벤트
    /// </summary>
    public FusionControl FusionControl;

    /// <summary>
    /// 진화 이벤트
    /// </summary>
    public HeroEvolutionEventControl HeroEvolutionControl;

    /// <summary>
    /// 단련 이벤트
    /// </summary>
    public HeroReinforceEventControl HeroReinforceControl;

    /// <summary>
    /// 대장간 이벤트
    /// </summary>
    public BlacksmithEventControl BlacksmithEventControl;

    /// <summary>
    /// 대사가 생성되고 실행되는 메모리 공간
    /// </summary>
    public SpeechGenerator SpeechGenerator;
#endregion

    #region 합성
    /// <summary>
    /// 대형전술 스펙
    /// </summary>
    public FormationSpecManager FormationSpecManager;

    /// <summary>
    /// 식당 스펙
    /// </summary>
    public RestaurantSpecManager RestaurantSpecManager;

    /// <summary>
    /// 연구 스펙
    /// </summary>
    public AlchemySpecManager AlchemySpecManager;
    #endregion

    /// <summary>
    /// 주점 요청 스펙
    /// </summary>
    public PubRequestSpecManager PubRequestSpecManager;

    /// <summary>
    /// 포탈 스펙
    /// </summary>
    public PortalSpecManager PortalSpecManager;

    #region 강림
    /// <summary>
    /// 강림 스펙
    /// </summary>
    public AdventSpecManager AdventSpecManager;

    /// <summary>
    /// 강림 미션 스펙
    /// </summary>
    public AdventQuestSpecManager AdventQuestSpecManager;

    /// <summary>
    /// 강림 보상 스펙
    /// </summary>
    public AdventRewardSpecManager AdventRewardSpecManager;

    /// <summary>
    /// 강림 언어 스펙
    /// </summary>
    public LangSpecManager AdventLang;
   #endregion
#region 광고 
   /// <summary>
    /// 광고 스펙
    /// </summary>
    public AdvertiseSpecManager AdvertiseSpecManager;

    /// <summary>
    /// 광고 언어 스펙
    /// </summary>
    public LangSpecManager AdvertiseLang;
#endregion 
   
#region 공지 스펙 추가
    /// <summary>
    /// 공지 스펙
    /// </summary>
    public NoticeSpecManager NoticeSpecManager;

    /// <summary>
    /// 공지 언어 스펙
    /// </summary>
    public LangSpecManager NoticeTitleLang;
#endregion

#region 출석부 추가
    /// <summary>
    /// 출석부 스펙
    /// </summary>
    public CollectEventSpecManager CollectEventSpecManager;

    /// <summary>
    /// 출석부 보상 스펙
    /// </summary>
    public EventRewardSpecManager EventRewardSpecManager;

    /// <summary>
    /// 출석부 보상 언어 스펙
    /// </summary>
    public LangSpecManager EventRewardLang;
#endregion
    #region 모든 리소스 관리 데이터
    NetworkEnvironment networkEnvironment;
    /// <summary>
    /// 에셋 번들 (리소스 호출 수단)
    /// </summary>
    public AssetResrouceLoader AssetResourceLoader;

    /// <summary>
    /// 모든 프리팹
    /// </summary>
    public PrefabResourceManager PrefabResourceManager;

    /// <summary>
    /// 모든 맷기리얼
    /// </summary>
    public MaterialResourceManager MaterialResourceManager;

    /// <summary>
    /// 모든 오디오클립
    /// </summary>
    public AudioClipResourceManager AudioClipResourceManager;

    /// <summary>
    /// 모든 아이콘
    /// </summary>
    public FaceIconTextureResourceManager FaceIconTextureResourceManager;

    /// <summary>
    /// 모든 스킬아이콘
    /// </summary>
    public SkillIconTextureResourceManager SkillIconTextureResourceManager;

    /// <summary>
    /// 모든 아이템 아이콘
    /// </summary>
    public ItemIconTextureResourceManager ItemIconTextureResourceManager;

    /// <summary>
    /// 모든 텍스쳐
    /// </summary>
    public TextureResourceManager TextureResourceManager;

    /// <summary>
    /// 모든 애니메이션
    /// </summary>
    public AnimResourceManager AnimResourceManager;

    /// <summary>
    /// 아레나 랭킹 보상 스펙
    /// </summary>
    public ArenaRankRewardSpecManager ArenaRankRewardSpecManager;

    /// <summary>
    /// 명예의 전장 랭킹보상 스펙
    /// </summary>
    public HonorArenaRankRewardSpecManager HonorArenaRankRewardSpecManager;

    #endregion
    /// <summary>
    /// 빌드 타켓
    /// </summary>
    public string buildTargetName = "Android";
    #region 텍스쳐 스펙
    /// <summary>
    /// 아틀라스 스펙
    /// </summary>
    public AtlasAssetSpecManager AtlasSpec;

    /// <summary>
    /// 텍스쳐 사용 스펙
    /// </summary>
    public TextureSpecManager TextureSpec;
    #endregion

    #region 퀘스트
    /// <summary>
    /// 메인퀘스트 스펙 추가
    /// </summary>
    public MainQuestSpecManager MainQuestSpecManager;

    #endregion
    /// <summary>
    /// 액티브 스킬 매니저
    /// </summary>
    public ActiveSkillManager ActiveSkillManager;
#endregion
#endregion

    public GameObject PvpCameraBase;
    public GameObject PvpAudioListnerBase;

    public HeroData User;

    public PlayerData PlayerData;
    /// <summary>
    /// 사운드 매니저
    /// </summary>
    public GlobalEffectSoundManager GlobalEffectSoundManager;
    #region Exported Fields

    /// <summary>
    /// 이펙트 베이스
    /// </summary>
    public GameObject EffectBase;

    #endregion

    #region 로컬 데이터 경로
    /// <summary>
    /// 로컬 ID/PASS 저장 경로
    /// </summary>
    public string LocalIDPasswordSavePath;

    /// <summary>
    /// 로컬 AccountAccessToken 저장 경로
    /// </summary>
    public string LocalAccountAccessTokenSavePath
    {
        get;
        set;
    }
    #endregion

    


    /// <summary>
    /// Update skips battle event processing until this is true.
    /// </summary>
    public bool IsGameStarted = false;
    public bool IsInIntroBattle = false;

    /// <summary>
    /// 에러 발생 여부
    /// </summary>
    public bool ErrorFlag { get; set; }
    #region 로컬 매니저들
    public bool IsExit;

    /// <summary>
    /// 스킬 연출을 위해 로딩을 기다리든 말든 바로 나오는 모드.
    /// </summary>
    public bool ShowActiveSkillCamera = false;
    #endregion



    #region 액터 관리자 다른 종속성 문제로 집어넣기 힘듦

    /// <summary>
    /// 공통 이펙트 매니저
    /// </summary>
    public CommonEffectManager CommonEffectManager;

    /// <summary>
    /// 프롭 액터의 이펙트와 사운드 미리 로딩
    /// </summary>
    public PropActorEffectPreloader PropActorEffectPreloader;
    public PropActorSoundPreloader PropActorSoundPreloader;

    public HeroAndEquipmentNewMarkControl NewMarkControl;

#endregion

    #region 프로파일러

    public MemoryProfiler MemoryProfiler;

    public ObjectCountProfiler ObjectCountProfiler;

    /// <summary>
    /// Setting the static flag makes Instance return null from now on during play, instead of
    /// throwing.
    /// </summary>
    public void OnDestroy()
    {
        isDestroyed = true;
    }


    #endregion

    #region 공유풀

    /// <summary>
    /// 백그라운드에서 미리 로드만 수행하고 사용하지 않는 오디오소스 공유풀 오브젝트들.
    /// </summary>
    public AudioSourceCache AudioSourceCache;

    /// <summary>
    /// 백그라운드에서 미리 로드만 수행하고 사용하지 않는 이펙트 공유풀 오브젝트들.
    /// </summary>
    public EffectCache EffectCache;

    #endregion
    /// <summary>
    /// 전체 게임 오브젝트 홀더
    /// </summary>
    public GlobalObjectHolder GlobalObjects;

    #region 편의를 위한 반출
    /// <summary>
    /// These pass-through properties throw NullReferenceException until InitializeGlobalObjects has
    /// assigned GlobalObjects.
    /// </summary>
    public HeroSpawnManager HeroSpawnManager
    {
        get
        {
            return GlobalObjects.HeroSpawnManager;
        }
    }

    public TimeScaleController TimeScaler
    {
        get
        {
            return GlobalObjects.TimeScaler;
        }
    }

    public InnCitizenCountManager InnCitizenCountManager
    {
        get
        {
            return GlobalObjects.InnCitizenCountManager;
        }
    }

    public BedManager BedManager
    {
        get
        {
            return GlobalObjects.BedManager;
        }
    }

    public InGameTimeEventManager InGameTimeEventManager
    {
        get
        {
            return GlobalObjects.InGameTimeEventManager;
        }
    }

    public RealTimeEventManager RealTimeEventManager
    {
        get
        {
            return GlobalObjects.RealTimeEventManager;
        }
    }

    public LevelActorManager LevelActorManager
    {
        get
        {
            return GlobalObjects.LevelActorManager;
        }
    }

    /// <summary>
    /// Each of these controller properties casts with as, so it returns null when the handler is
    /// missing or is of a different type.
    /// </summary>
    public ArenaBattleDungeonController ArenaBattleDungeonController
    {
        get
        {
            return GlobalObjects.ArenaBattleDungeonBehaviourHandler as ArenaBattleDungeonController;
        }
    }

    public ScenarioDungeonController ScenarioDungeonController
    {
        get
        {
            return GlobalObjects.ScenarioDungeonBehaviourHandler as ScenarioDungeonController;
        }
    }

    public GuerrillaDungeonController GuerrillaDungeonController
    {
        get
        {
            return GlobalObjects.GuerrillaDungeonBehaviourHandler as GuerrillaDungeonController;
        }
    }

    public WeeklyDungeonController WeeklyDungeonController
    {
        get
        {
            return GlobalObjects.WeeklyDungeonBehaviourHandler as WeeklyDungeonController;
        }
    }

    public AdventDungeonController AdventDungeonController
    {
        get
        {
            return GlobalObjects.AdventDungeonBehaviourHandler as AdventDungeonController;
        }
    }

    public InnHeroCountManager InnHeroCountManager
    {
        get
        {
            return GlobalObjects.InnHeroCountManager;
        }
    }

    public ActorControl ActorController
    {
        get
        {
            return GlobalObjects.ActorController;
        }
    }

    public DelayedTaskManager DelayedTaskManager
    {
        get
        {
            return GlobalObjects.DelayedTaskManager;
        }
    }

    public OutlineManager OutlineManager
    {
        get
        {
            return GlobalObjects.OutlineManager;
        }
    }

    public CameraManager CameraManager
    {
        get
        {
            return GlobalObjects.CameraManager;
        }
    }

    public PathFinderManager PathFinderManager
    {
        get
        {
            return GlobalObjects.PathFinderManager;
        }
    }

    public BattleEventManager BattleEventManager
    {
        get
        {
            return GlobalObjects.BattleEventManager;
        }
    }

    public SoundControl SoundControl
    {
        get
        {
            return GlobalObjects.SoundControl;
        }
    }

    public TutorialManager TutorialManager
    {
        get
        {
            return GlobalObjects.TutorialManager;
        }
    }

    public ResourceManager ResourceManager
    {
        get
        {
            return GlobalObjects.ResourceManager;
        }
    }
#endregion

#region 초기화
    /// <summary>
    /// 게임 실행직후 호출되는 초기화
    /// 스펙매니저중 실행초기 호출이 필요한것들 호출
    /// </summary>
    public static void InitializeSpecManagers()
    {
        // Running both halves back to back with noWait true means every spec exists when this
        // returns. This is what the exporter and test paths rely on.
        InitializeSpecManagersBeforePatchLoad();
        InitializeSpecManagersAfterPatchLoad(true);
    }

    /// <summary>
    /// 패치 파일 로드 이전에 호출 해야됨.
    /// </summary>
    public static void InitializeSpecManagersBeforePatchLoad()
    {
        // These are the specs needed before patch files are loaded. InitializeForMainGame calls
        // only this half; the rest come from InitializeSpecManagersAfterPatchLoad.
        instance.BGMSpecManager = BGMSpecManager.Create();
        instance.SoundSourceSettingSpecManager = SoundSourceSettingSpecManager.Create();
        instance.ConstStringDataSpecManager = ConstStringDataSpecManager.Create();

        instance.IntroSceneSpecManager = new IntroSceneSpecManager(new SpecLoader<IntroSceneSpec>("IntroSceneSpec_Data", true));
        instance.IntroLangSpec = LangSpecManager.Create("LangSpecIntro_Data", true);

        // The SwearWordSpecManager is kept only long enough to read its word list; only the
        // SwearFilter is stored.
        instance.SwearFilter = new SwearFilter(new SwearWordSpecManager(new SpecLoader<SwearWordSpec>("SwearWordSpec_Data", true)).SwearWordList, '♡');
        instance.PlayTipLang = LangSpecManager.Create("LangSpecTip_Data", true);
    }

    /// <summary>
    /// With noWait true the coroutine never reaches a yield, so StartCoroutine runs it to the end
    /// before returning and every spec is assigned by the time this method returns. With noWait
    /// false the loading is spread over about twenty frames, and the specs stay null until their
    /// step runs. StartCoroutine needs the instance's GameObject to be active, and destroying that
    /// GameObject stops the loading partway.
    /// </summary>
    public static void InitializeSpecManagersAfterPatchLoad(bool noWait)
    {
        // Initialize 될때 로드할 것이 많은 경우 임.
        instance.StartCoroutine(LoadSpecsCoroutine(noWait));
    }

    /// <summary>
    /// This counts completed loading steps. See SpecLoadedCountMax for the totals in each mode.
    /// </summary>
    public int SpecLoadedCount { get; private set; }
    /// <summary>
    /// This equals the 19 per-frame increments plus the final one at the end of LoadSpecsCoroutine.
    /// It is reached only when noWait is false; with noWait true the count ends at 1. Adding or
    /// removing a yield block means changing this value to keep progress checks correct.
    /// </summary>
    public const int SpecLoadedCountMax = 20;
    public static IEnumerator LoadSpecsCoroutine(bool noWait)
    {
        // The counter is reset so that a second load reports progress from zero instead of
        // continuing from the previous total.
        instance.SpecLoadedCount = 0;
        instance.ItemGenSpec = ItemGenSpecManager.Create(); // 아이템 스펙 준비 됨, 이거 사용하기 전에 호출되어야함
        instance.PlayerLevelSpec = PlayerLevelSpecManager.Create();
        instance.BuffSpecManager = BuffSpecManager.Create();
        // This needs ItemGenSpec, which is created above, so it must stay after that line.
        instance.ItemDropSetManager = ItemDropSetSpecManager.Create(instance.ItemGenSpec);

        // The counter is raised before yielding, so anything polling SpecLoadedCount on the next
        // frame sees the step as finished.
        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }


        instance.SkillSpec = SkillSpecManager.Create("SkillSpec_Data"); // 게임 로딩 스펙
        instance.PassiveSkillSpec = PassiveSkillSpecManager.Create();
        instance.HeroNameLangSpec = LangSpecManager.Create("LangSpecHeroName_Data");
        instance.ItemNameLangSpec = ItemNameLangSpecManager.Create("LangSpecItemName_Data");
        instance.SkillNameLangSpec = LangSpecManager.Create("LangSpecSkillName_Data");
        instance.HeroDescLangSpec = LangSpecManager.Create("LangSpecHeroDesc_Data");
        instance.HeroPersonailtyNameLangSpec = LangSpecManager.Create("LangSpecHeroPersonalityName_Data");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.HeroPersonailtyDescLangSpec = LangSpecManager.Create("LangSpecHeroPersonalityDesc_Data");
        instance.SkillDescLangSpec = LangSpecManager.Create("LangSpecSkillDesc_Data");
        instance.InformationLangSpec = LangSpecManager.Create("LangSpecInformation_Data");
        instance.StatNameSpec = StatNameLangSpecManager.Create();

        instance.MessageTemplateNameLangSpec = LangSpecManager.Create("LangSpecMessageTemplate_Data");
        instance.LocationNameLangSpec = LangSpecManager.Create("LangSpecLocation_Data");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.StageNameScenarioLangSpec = LangSpecManager.Create("LangSpecStageNameScenario_Data"); 
        instance.StageNameGuerrillaLangSpec = LangSpecManager.Create("LangSpecStageNameGuerrilla_Data");
        instance.StageNameWeeklyLangSpec = LangSpecManager.Create("LangSpecStageNameWeekly_Data");
        instance.StageNameAdventLangSpec = LangSpecManager.Create("LangSpecStageNameAdvent_Data");
        instance.DungeonTitleNameWeeklyLangSpec = LangSpecManager.Create("LangSpecTitleNameWeekly_Data");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }


        instance.MenuCategoryLangSpec = LangSpecManager.Create("LangSpecMenuCategory_Data"); ;
        instance.MenuItemLangSpec = LangSpecManager.Create("LangSpecMenuItem_Data");
        instance.QuestMissionTextLang = LangSpecManager.Create("LangSpecQuestMissionText_Data");
        instance.QuestAchievementTitleLang = LangSpecManager.Create("LangSpecQuestAchievementTitle_Data");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.PubRequestTitleLang = LangSpecManager.Create("LangSpecPubRequestTitle_Data");
        instance.PubRequestDescLang = LangSpecManager.Create("LangSpecPubRequestDesc_Data");
        instance.PubRequestClientLang = LangSpecManager.Create("LangSpecPubRequestClient_Data");
        instance.PubRequestConditionLang = LangSpecManager.Create("LangSpecPubRequestCondition_Data");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.StoryScriptLang = LangSpecManager.Create("LangSpecStoryScript_Data");
        instance.HeroClassTypeNameLang = LangSpecManager.Create("LangSpecHeroClassType_Data");
        instance.HeroClassTypeDescNameLang = LangSpecManager.Create("LangSpecHeroClassTypeDescription_Data");
        instance.AttendUiNameLang = LangSpecManager.Create("LangSpecAttendUiName_Data");
        instance.FormationUiNameLang = LangSpecManager.Create("LangSpecFormationUiName_Data");
        instance.CashShopLang = LangSpecManager.Create("CashshopSpec_Lang");

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.InnManagementLang = LangSpecManager.Create("InnManagementSpec_lang");
        instance.ItemKindLang = LangSpecManager.Create("LangSpecItemKind_Data");
        instance.SpeechLang = LangSpecManager.Create("LangSpecSpeech_Data");
        instance.LevelActorNameLang = LangSpecManager.Create("LangSpecLevelActorName_Data");
        instance.MainQuestContentLang = LangSpecManager.Create("LangSpecMainQuestLockContent_Data");
        instance.StoryScriptManager = StoryScriptSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }


        instance.LevelUp = LevelUpSpecManager.Create(); // 로비 레벨
        // 히어로 능력치 상승치 스펙
        instance.HeroEvolutionSpec = new HeroEvolutionSpecManager();
        instance.HeroReinforceSpec = new HeroReinforceSpecManager();

        instance.HeroSpec = HeroSpecManager.Create("HeroSpec_Data", "HeroSpec_Personality"); // 히어로 스펙
        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.HeroActorSpec = HeroActorSpecManager.Create(); // 히어로 액터 스펙
        instance.HeroActorPrefabSpec = HeroActorPrefabSpecManager.Create(); // 히어로 액터 프리팹 스펙
        instance.PropActorSpec = PropActorSpecManager.Create();
        instance.LevelSpec = LevelActorSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        // Neither result is stored. Both read LevelSpec, so these calls must stay after LevelSpec
        // is assigned.
        LevelActorFeatureSpecManager.Create(instance.LevelSpec);
        LevelAnimSpecManager.Create(instance.LevelSpec);

        instance.ScenarioDungeonStageSpec = ScenarioDungeonStageSpecManager.Create(); // 시나리오 스테이지 스펙
        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.WeeklyDungeonStageSpec = WeeklyDungeonStageSpecManager.Create(); // 자율 스테이지 스펙
        instance.GuerrillaDungeonStageSpec = GuerrillaDungeonStageSpecManager.Create(); // 게릴라 스테이지 스펙
        instance.WaveSpec = new WaveSpecManager(); // 웨이브 스펙
        instance.ClearBuffSpecManager = ClearBuffSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.TacticsManager = TacticsSpecManager.Create();

        // RandomGenerator comes from a field initializer, so it already exists when this coroutine
        // runs.
        instance.ExplorationSpec = new ExplorationSpecManager(instance.RandomGenerator);
        instance.MercenaryBrokerSpec = new MercenaryBrokerSpecManager(); // 용병소 스펙
        instance.MercenaryBrokerLang = LangSpecManager.Create("LangSpecMercenaryBroker_Data");
        
        instance.SpeechSpecManager = SpeechSpecManager.Create();

        instance.BattlePointSpecManager = BattlePointSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.LevelPickingSoundSpecManager = LevelPickingSoundSpecManager.Create(); // 레벨 사운드 스펙

        instance.MenuCategorySpec = MenuCategorySpecManager.Create();
        instance.MenuItemSpec = MenuItemSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.QuestSpecManager = QuestSpecManager.Create(); // 미션(퀘스트/일반) 스펙 완료
        instance.CashShopSpecManager = CashShopSpecManager.Create();

        instance.DuelSpecManager = DuelSpecManager.Create();

        instance.AttendSpecManager = new AttendSpecManager(new SpecLoader<AttendSpec>("AttendSpec_Data"));

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.BlacksmithSpecManager = new BlacksmithSpecManager(new SpecLoader<BlacksmithSpec>("BlacksmithSpec_Data"));
        instance.LobbySpecManager = new LobbySpecManager(new SpecLoader<LobbySpec>("LobbySpec_Data"));


        instance.InnManagementSpecManager = new InnManagementSpecManager(new SpecLoader<InnManagementSpec>("InnManagementSpec_Data"));
        instance.TrainingRoomSpecManager = new TrainingRoomSpecManager(new SpecLoader<TrainingRoomSpec>("TrainingRoomSpec_Data"));
        instance.SkillLevelUpSpecManager = new SkillLevelUpSpecManager(new SpecLoader<SkillLevelUpSpec>("HeroSpec_SkillLevelUp"));

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.FormationSpecManager = FormationSpecManager.Create();     // 진형(배치) 스펙
        instance.RestaurantSpecManager = RestaurantSpecManager.Create();   // 레스토랑 스펙
        instance.AlchemySpecManager = AlchemySpecManager.Create();         // 연금 스펙
        instance.PubRequestSpecManager = PubRequestSpecManager.Create();   // 술집 스펙
        instance.PortalSpecManager = PortalSpecManager.Create();           // 포탈 스펙

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }

        instance.ArenaRankRewardSpecManager = new ArenaRankRewardSpecManager(new SpecLoader<RankingRewardData>("ArenaRankRewardSpec_RankingRewardData"), new SpecLoader<PointRewardData>("ArenaRankRewardSpec_PointRewardData"));
        instance.HonorArenaRankRewardSpecManager = new HonorArenaRankRewardSpecManager(new SpecLoader<HonorArenaRankingRewardSpec>("HonorArenaRankRewardSpec_RankingRewardData"), new SpecLoader<HonorArenaPointRewardSpec>("HonorArenaRankRewardSpec_PointRewardData"));

        instance.BedroomSpecManager = new BedroomSpecManager();
        instance.InnOwnerRoomSpecManager = new InnOwnerRoomSpecManager(new SpecLoader<InnOwnerRoomSpec>("InnOwnerRoomSpec_Data"));
        instance.AtlasSpec = AtlasAssetSpecManager.Create();
        instance.TextureSpec = TextureSpecManager.Create();

        instance.AdventSpecManager = AdventSpecManager.Create();
        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.AdventQuestSpecManager = AdventQuestSpecManager.Create(); // 강림 미션
        instance.AdventDungeonStageSpec = AdventDungeonStageSpecManager.Create();
        instance.AdventRewardSpecManager = AdventRewardSpecManager.Create(); // 강림 보상
        instance.AdventLang = LangSpecManager.Create("LangSpecAdvent_Data"); // 강림
        instance.MainQuestSpecManager = MainQuestSpecManager.Create();

        if (!noWait)
        {
            instance.SpecLoadedCount++;
            yield return null;
        }
        instance.AdvertiseSpecManager = AdvertiseSpecManager.Create();
        instance.AdvertiseLang = LangSpecManager.Create("LangSpecAdvertise_Data");

        // This creates a child GameObject under the instance. Because it sits in the spec loader,
        // the exporter and test paths also get an AudioCache object.
        instance.AudioSourceCache = CommonProcedure.CreateObjectUnder<AudioSourceCache>(instance.gameObject, "AudioCache");

        instance.NoticeSpecManager = NoticeSpecManager.Create();        // 공지 스펙
        instance.NoticeTitleLang = LangSpecManager.Create("LangSpecNoticeTitle_Data");  // 공지 언어 스펙

        instance.CollectEventSpecManager = CollectEventSpecManager.Create();        // 출석부  스펙
        instance.EventRewardSpecManager = EventRewardSpecManager.Create();        // 출석부 보상 스펙
        instance.EventRewardLang = LangSpecManager.Create("LangSpecEventReward_Data"); //출석부 보상 언어 스펙


        // This increment runs in both modes. With noWait true it is the only one, so the count
        // goes from 0 to 1.
        instance.SpecLoadedCount++;
    }
#endregion

#region 초기화

    /// <summary>
    /// 게임 메인에서 초기화 수행
    /// </summary>
    public static void InitializeForMainGame()
    {
        // Once the GameInstance object exists, every Initialize* entry point returns here, so
        // nothing is set up twice until ClearGameInstance runs.
        if (GameInstanceObject != null)
        {
            return;
        }

        // 범용용 초기화
        InitializeBase();

        // This must run before InitializeLanguage, which reads SettingHolder, and before
        // InitializeNetworkAPI, which reads NetworkAPIChannel.
        InitializeGlobalObjects();

        InitializeLanguage();

        // The log hook is attached before the rest of setup. An exception logged before
        // InitializeEtcs runs reaches the handler while PlayerData is still null.
        InitializeLoggerLT();
        InitializeSpecManagersBeforePatchLoad();

        // 리소스 관리자
        InitializeResourceManasgers();

        // API 연결부
        InitializeNetworkAPI();

        // 글로벌 메니저
        InitializeEtcs();

        ItemFilterPreset.Initialize();

        bool testMode = false;
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", testMode);
    }

    private static void InitializeLanguage()
    {
        Int64 languageData = Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.Language);
        // Stored values 0..4 select a language; the order of the cases does not matter. Any other
        // value leaves Language unchanged.
        if (languageData >= 0 && languageData <= 4)
        {
            switch (languageData)
            {
                case 0:
                    instance.Language = LanguageType.Eng;
                    break;
                case 2:
                    instance.Language = LanguageType.Cht;
                    break;
                case 1:
                    instance.Language = LanguageType.Kor;
                    break;
                case 3:
                    instance.Language = LanguageType.Jpn;
                    break;
                case 4:
                    instance.Language = LanguageType.Indonesian;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 에디터에서 메인 게임 초기화 수행
    /// </summary>
    public static void InitializeForExporters()
    {
        // 범용용 초기화
        if (GameInstanceObject != null)
        {
            return;
        }

        InitializeBase();

        InitializeGlobalObjects();
        InitializeSpecManagers();
    }

    /// <summary>
    /// 에디터에서 메모리 테스트 초기화 수행
    /// </summary>
    public static void InitializeForMemoryTest()
    {
        // 범용용 초기화
        if (GameInstanceObject != null)
        {
            return;
        }

        InitializeBase();

        InitializeGlobalObjects();
        InitializeSpecManagers();
        InitializeResourceManasgers();
    }

    /// <summary>
    /// 에디터에서 스킬 테스트 초기화 수행
    /// </summary>
    public static void InitializeForSkillTest()
    {


        // 범용용 초기화
        if (GameInstanceObject != null)
        {
            return;
        }

        InitializeBase();

        InitializeGlobalObjects();
        InitializeSpecManagers();
        InitializeResourceManasgers();

        InitializeEtcs();
    }

    /// <summary>
    /// 전체 게임 오브젝트 초기화
    /// </summary>
    static void InitializeGlobalObjects()
    {
        // The loaded scene must contain a GlobalObjectHolder. Otherwise FindObjectOfType returns
        // null and PostInitialize throws NullReferenceException. Every pass-through property below
        // reads this field.
        instance.GlobalObjects = FindObjectOfType<GlobalObjectHolder>();
        instance.GlobalObjects.PostInitialize();
        // Initialized 함수 내부에 의존하는 부분이 존재함.
    }

    public static void InitializeLoggerLT()
    {
        LoggerLT.CreateSingletonLogger();
        logObserver = new Assets._02.Scripts.Util.UnityLogObserver();
        // The handler is attached to a static event. Calling InitializeLoggerLT twice attaches it
        // twice, and every exception is then handled twice. ClearGameInstance does not detach it.
        Application.logMessageReceived += OnLogMessageReceived;
    }

    static Assets._02.Scripts.Util.UnityLogObserver logObserver = null;

    private static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        // Only LogType.Exception gets past this check, so the switch below always yields
        // LogTypes.Warning. Any exception also sets Time.timeScale to 0, and nothing in this class
        // sets it back.
        if (type == LogType.Exception)
        {
            Time.timeScale = 0;
            LogTypes logType = LogTypes.Empty;
            switch (type)
            {
                case LogType.Assert:
                    logType = LogTypes.Error;
                    break;
                case LogType.Error:
                    logType = LogTypes.Error;
                    break;
                case LogType.Exception:
                    logType = LogTypes.Warning;
                    break;
                case LogType.Log:
                    logType = LogTypes.Empty;
                    break;
                case LogType.Warning:
                    logType = LogTypes.Normal;
                    break;
            }

            if (logType != LogTypes.Empty)
            {
                // An empty APIKey skips reporting. The success callback clears the key, so at most
                // one exception is sent per key; later exceptions only freeze time. This reads
                // PlayerData, which exists only after InitializeEtcs has run.
                if (Instance.PlayerData.AccountData.APIKey == String.Empty)
                {
                    return;
                }

                LogError service = Instance.Network.LogError;
                LogContent logContent = new LogContent()
                {
                    LogType = logType,
                    Message = condition + "\n" + stackTrace,

                    time = TimeManager.Now(),
                };

                service.ReportError(logContent, delegate (long ret)
                    {
                        // The number returned by the server is shown to the user as an error ID.
                        UiWinErrorNotification.Create(String.Format(ConstString.UI_ErrorIDFormat, ret), ConstString.UI_ErrorNotificationMessage);
                        Instance.PlayerData.AccountData.APIKey = String.Empty;
                    },

                    delegate (ServerFailureType failureType)
                    {
                        DebugLath.LogWarning($"ErrorMessageSendFailed:{failureType.ToString()}");

                        // On a send failure the report is dropped and only a warning is logged.
                        return FailoverActions.Reject;
                    });
            }
        }
    }

    static void InitializeBase()
    {
        if (GameInstanceObject == null)
        {
            // AddComponent runs Awake right away, so the object is marked DontDestroyOnLoad before
            // any further setup.
            GameInstanceObject = new GameObject("GameInstance");
            GameInstanceObject.AddComponent<GameInstance>();
            instance = GameInstanceObject.GetComponent<GameInstance>();
        }

        // This runs only for a newly created object, because every caller has already returned
        // when GameInstanceObject exists.
        Instance.ErrorFlag = false;
    }

    static void InitializeNetworkAPI()
    { 
        // The environment built here stays until ResetNetworkEnvironment replaces it with one for
        // another server.
        string serverUrl = "https://stage-api.gameserver.example";// Dev서버
        instance.networkEnvironment = new NetworkEnvironment(serverUrl, instance.GlobalObjects.NetworkAPIChannel, Instance.GetVersionInfo());
    }

    public void ResetNetworkEnvironment(string serverUrl, bool review)
    {
        // If the NetworkEnvironment constructor throws, the field is left null and Network fails
        // until the next successful reset.
        instance.networkEnvironment = null;
        instance.networkEnvironment = new NetworkEnvironment(serverUrl, instance.GlobalObjects.NetworkAPIChannel, Instance.GetVersionInfo());
        IsAppleReview = review;
    }

    static void InitializeEtcs()
    {
#region Screen Sleep & Target Frame Rate

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
#endregion

        // buildTargetName is overwritten here even though its field initializer has the same
        // value.
        instance.buildTargetName = "Android";

        instance.LocalIDPasswordSavePath = Application.persistentDataPath + "/LocalSaveIDPASS.txt";
        instance.LocalAccountAccessTokenSavePath = Application.persistentDataPath + "/accesstoken_dev.dat";

        instance.EffectBase = CommonProcedure.CreateObjectUnder(instance.gameObject, "EffectBase");
        instance.EffectCache = instance.EffectBase.AddComponent<EffectCache>();
        // Effects cached under EffectBase are parked at CameraInvisiblePosition so they stay out
        // of the camera's view.
        instance.EffectBase.transform.position = ClientConstants.CameraInvisiblePosition;

        instance.PvpCameraBase = CommonProcedure.CreateInstanceUnder(instance.gameObject, "System/PvpCameraBase");
        instance.PvpAudioListnerBase = CommonProcedure.CreateInstanceUnder(instance.gameObject, "System/PvpAudioListnerBase");

        instance.StageClearInfoManager = new StageClearInfoManager();
        instance.WeeklyDungeonDataManager = new WeeklyDungeonDataManager();
        instance.GuerrillaDungeonDataManager = new GuerrillaDungeonDataManager();
        instance.AdventDungeonDataManager = new AdventDungeonDataManager();

        instance.GameRoomManager = new GameRoomManager();
        instance.BattleInfoManager = BattleInfoManager.Create();
        instance.ExplorationManager = new ExplorationManager();
        instance.MercenaryBrokerManager = new MercenaryBrokerManager();

        instance.HonorArenaBoastingManager = new HonorArenaBoastingManager();
        instance.HonorArenaGrandSlamRuneShoppingManager = new HonorArenaGrandSlamRuneShoppingManager();

        instance.ActiveSkillManager = new ActiveSkillManager();

        instance.FusionControl = new FusionControl();

        instance.HeroEvolutionControl = new HeroEvolutionEventControl();
        instance.HeroReinforceControl = new HeroReinforceEventControl();
        instance.BlacksmithEventControl = new BlacksmithEventControl();
        instance.SpeechGenerator = new SpeechGenerator();

        // PlayerData is created here. OnLogMessageReceived and CreateUserActor read it, so they
        // fail before InitializeEtcs has run.
        instance.PlayerData = new PlayerData();

        instance.GlobalEffectSoundManager = new GlobalEffectSoundManager();

        instance.CommonEffectManager = new CommonEffectManager();
        instance.PropActorEffectPreloader = new PropActorEffectPreloader();
        instance.PropActorSoundPreloader = new PropActorSoundPreloader();

        instance.NewMarkControl = new HeroAndEquipmentNewMarkControl();

        instance.MemoryProfiler = new MemoryProfiler();
        instance.ObjectCountProfiler = new ObjectCountProfiler();
        // This is raised last so subscribers see every manager above already assigned.
        if (Initialized != null)
        {
            Initialized();
        }
    }
    static void InitializeResourceManasgers()
    {
        // The resource managers are created once per instance. The memory-test and skill-test
        // paths, which call this after loading specs, depend on this guard.
        if (instance.AssetResourceLoader != null)
        {
            return;
        }

        instance.AssetResourceLoader = new AssetResrouceLoader();

        instance.MaterialResourceManager = new MaterialResourceManager();
        instance.AudioClipResourceManager = new AudioClipResourceManager();
        instance.PrefabResourceManager = new PrefabResourceManager();

        instance.FaceIconTextureResourceManager = new FaceIconTextureResourceManager();
        instance.SkillIconTextureResourceManager = new SkillIconTextureResourceManager();
        instance.ItemIconTextureResourceManager = new ItemIconTextureResourceManager();
        instance.TextureResourceManager = new TextureResourceManager();
        instance.AnimResourceManager = new AnimResourceManager();
    }
#endregion

    void Awake()
    {
        // The object survives scene loads, so OnDestroy runs only when it is explicitly destroyed
        // or when the application exits.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        LastRecordedRealtime = Time.realtimeSinceStartup;
    }

    public void CreateUserActor()
    {
        // This needs HeroSpec, which the spec coroutine assigns, and PlayerData from
        // InitializeEtcs. The actor is created asynchronously, so User.Actor is not ready until
        // WaitForUserActorCreationAndFinalizeStatus finishes waiting.
        User = PlayerData.HeroManager.CreateHeroDataWithActor(
            HeroSpec.UserSpec.UniqueName, ClientConstants.GenerateTempID(), 1, 0, 0, 0, null, false, 0, 0, 0, 0, 0);
     }

     public IEnumerator WaitForUserActorCreationAndFinalizeStatus()
    {
        // Parenting and the skill assignment have to wait until the actor has been created,
        // because User.Actor is not usable before that.
        yield return StartCoroutine(PlayerData.HeroManager.WaitForActorCreationgDone(instance.User));

        CommonProcedure.SetParent(instance.gameObject, instance.User.Actor.gameObject);

        // 대표 스킬 = 0번 스킬
        instance.User.Actor.CurrentSkillSpec = instance.User.FindMainAttackSkill();
    }

    // Update is called once per frame
    void Update()
    {
        // The observer is drained every frame, before the IsGameStarted check, so queued logs are
        // processed even before the game starts.
        if(logObserver != null)
        {
            logObserver.UpdateMainThread();
        }

        if (!IsGameStarted) return;
        // Battle events run only after IsGameStarted is set, and only once GlobalObjects is
        // assigned.
        this.BattleEventManager.Process(this);
    }

    public static bool IsActorStatusLogging 
    {
        get
        {
            // When no debug panel exists, actor status logging is off.
            if (MainDebugPanel.Instance != null)
            {
                return MainDebugPanel.Instance.IsActorStatusDebugging;
            }

            return false;
        }
    }


    float LastRecordedRealtime;

#region 클래스 내부 필드 그룹

    /// <summary>
    /// 대장간 작업대 매니저
    /// </summary>
    public BlacksmithWorkbenchManager BlacksmithWorkbenchManager = new BlacksmithWorkbenchManager();

    /// <summary>
    /// 던전 복구 컨트롤
    /// </summary>
    public DungeonRecoverControl DungeonRecoverControl = new DungeonRecoverControl();

    /// <summary>
    /// 랜덤 확률 생성 객체 (계산에 절대 사용 불가 클라 전용 확률)
    /// </summary>
    public System.Random RandomGenerator = new System.Random();

    /// <summary>
    /// 로컬 로거 (유니티 Debug.Log 용)
    /// </summary>
    public CommonLocalLogger LocalLogger = new CommonLocalLogger("Client");

#endregion

#region 클래스 내부 메서드 그룹

    /// <summary>
    /// 메인 인스턴스의 참조를 삭제한다.
    /// </summary>
    public static void ClearGameInstance()
    {
        // Only the references are cleared. The GameObject is not destroyed, and isDestroyed,
        // Initialized subscribers and the log handler are left as they are. The next Initialize*
        // call creates a fresh GameObject.
        instance = null;
        GameInstanceObject = null;
    }

    #region 편의
    public static UTCDateTime CurrentTime
    {
        get
        {
            return TimeManager.Now();
        }
    }

    /// <summary>
    /// Min 과 Max 사이의 실수를 반환
    /// </summary>
    public float GetRandomScale(float min, float max)
    {
        // Both bounds are scaled to hundredths and truncated, and maxVal gets +1 because Next's
        // upper bound is exclusive. For example, min 0.5 and max 1.5 give Next(50, 151), which
        // returns 50..150, so the result is 0.50..1.50 in steps of 0.01. Equal bounds always
        // return min. If min is greater than max, Next throws ArgumentOutOfRangeException.
        int minVal = (int)(min * 100.0f);
        int maxVal = (int)(max * 100.0f) +1;

        int value = RandomGenerator.Next(minVal, maxVal);

        return (float)value/100.0f;
    }

    public bool RollDice100(int prob100)
    {
        // Next() is never negative, so rand is 0..99. The roll succeeds with probability
        // prob100/100: 0 or less never succeeds, and 100 or more always does.
        int rand = RandomGenerator.Next() % 100;
        if (rand < prob100)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 확률로 발생하게되는 패시브 재사용 대기시간 : 100%의 1% 은 1로 표기 1%의 100으로 표기
    /// </summary>
    public bool RollDice10000(int prob100 )
    {
        // The scale here is per 10000: rand is 0..9999, so prob100 = 150 succeeds 1.5% of the
        // time, and 10000 or more always succeeds.
        int rand = RandomGenerator.Next() % (10000);
        if (rand < prob100)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Esc키가 눌렸을 경우의 처리.
    /// </summary>
    public static void OnEscapeKeyPressed()
    {
        // The checks run in this order: the exit flag, then the error popup (quit), then the
        // blocking cases (two-button popup, loading, story, tutorial), and finally close or
        // confirm. The error-popup check comes before the two-button check, so a pending error
        // still quits the app.
        var wstack = MainUiConnector.Instance.WindowStack;

        // When IsExit is set, Escape quits immediately with no confirmation.
        if ( Instance.IsExit == true)
        {
            TerminateApplication();
            return;
        }
        // 문제 생겨서 게임 강제 종료 팝업 떠 있으면 종료
        if(wstack.Count > 0 && wstack.Peek() as UiWinErrorNotification != null)
        {
            TerminateApplication();
            return;
        }
        // 2버튼 팝업이 떠 있으면 무시
        if (wstack.Count > 0 && wstack.Peek() as WinPopUp2C1 != null)
        {
            return;
        }

        // 로딩 창 나올 경우도 화면 이동을 막아야함
        if (wstack.LoadingIndicatorWindow != null)
        {
            return;
        }

        // 스토리 플레이어 이벤트중에는 나갈수 없음
        if( wstack.Count > 0 && wstack.Peek() as UiWinStoryPlayer != null)
        {
            return;
        }

        // 튜토리얼 진행중에는 나갈수 없음
        if (Instance.TutorialManager.gameObject.activeSelf == true)
        {
            // This reads TutorialManager through GlobalObjects, so Escape handling needs
            // GlobalObjects to be set.
            return;
        }

        // With no windows open, Escape asks for confirmation before quitting; otherwise it closes
        // the top window only.
        if (wstack.Count == 0)
        {
            UiWinSimpleConfirm.CreateB1(ConstString.UI_ApplicationExitMsg, delegate
            {
                TerminateApplication();

                return;
            });
        }
        else
        {
            wstack.CloseTopWindow();
        }
    }

    /// <summary>
    /// 어플리케이션을 중단한다.
    /// </summary>
    public static void TerminateApplication()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    public bool OldPatchDownload { get; set; }

    #endregion

#region 바이너리 그룹

    /// <summary>
    /// 게임 인스턴스 오브젝트
    /// </summary>
    [HideInInspector]
    public static GameObject GameInstanceObject;

    /// <summary>
    /// 싱글톤 객체 역참조 (자기 참조)
    /// </summary>
    static GameInstance instance;


#endregion
}
