/*
 * Exposes scene-level managers, UI pieces, network channels and tuning numbers as public fields,
 * so that other code can reach them through one component. The references and numbers are assigned
 * as serialized fields on the component. The only behaviour is PostInitialize, which runs the
 * setup step of a fixed subset of those managers in a set order.
 */
using UnityEngine;

public class GlobalObjectHolder : MonoBehaviour
{
    public MainUiConnector MainUiConnector;

    public TimeScaleController TimeScaler;
    public HeroSpawnManager HeroSpawnManager;
    public InnCitizenCountManager InnCitizenCountManager;
    public BedManager BedManager;
    public InGameTimeEventManager InGameTimeEventManager;
    public RealTimeEventManager RealTimeEventManager;
    public BattleEventManager BattleEventManager;
    public LevelActorManager LevelActorManager;
    public ScenarioDungeonController ScenarioDungeonBehaviourHandler;
    public GuerrillaDungeonController GuerrillaDungeonBehaviourHandler;
    public WeeklyDungeonController WeeklyDungeonBehaviourHandler;
    public ArenaBattleDungeonController ArenaBattleDungeonBehaviourHandler;
    public AdventDungeonController AdventDungeonBehaviourHandler;
    public InnHeroCountManager InnHeroCountManager;
    public ActorControl ActorController;
    public DelayedTaskManager DelayedTaskManager;
    public OutlineManager OutlineManager;
    public CameraManager CameraManager;
    public PathFinderManager PathFinderManager;
    public SoundControl SoundControl;
    public TutorialManager TutorialManager;
    public InnCustomizingPresentationManager InnCustomizingPresentationManager;
    public GachaPresentationManager GachaPresentationManager;
    public UiEffectCameraManager UiEffectCameraManager;
    public MotionBlurManager MotionBlurManager;
    public ResourceManager ResourceManager;
    public WebClient ChatDefaultChannel;
    public WebClient ChatLongPollingChannel;
    public MainTopPanel MainTopPanel;
    public WebClient NetworkAPIChannel;
    public DungeonBottomMenu DungeonBottomMenu;
    public MenuControl InnBottomMenu;
    public GameInitializer GameInitializer;
    public InnEventCameraControl InnEventCameraControl;
    public SkillRangeProjector SkillRangeProjector;
    public Purchaser Purchaser;
    public SettingHolder SettingHolder;
    public GameObject GachaAnimationClickShield;

    /// <summary>
    /// Public numeric fields are Unity-serialized, so values saved on the component in a scene or
    /// prefab take precedence over these initializers; check the inspector as well as this code
    /// when changing them.
    /// </summary>
    public float warningShow = 1;
    public float warningHide = 0.2f;
    public int warningCount = 3;

    public float ProjectileCollisonRadius = 0.5f;
    public float ComboHoldingTime = 3;
    public float LinkDelayTimeSec = 1;
    public int ComboCountForComboLevelUp = 50;
    public int MaxComboLevel = 3;
    public float SkillCoolDownRatioPerComboLevel = 0.1f;
    public float LinkDelayTimeSecReduceAmountPerComboLevel = 0.2f;
    public float SkillChainEffectFlyingTimeSec = 0.5f;
    public float SkillChainEffectFlyingTimeSecReduceAmountPerComboLevel = 0.1f;
    public int TotalComboCountForSkullEffect = 100;


    /// <summary>
    /// Calls Init on the in-game and real-time event managers, the hero and citizen count managers,
    /// the camera manager and the path finder, in that order, and then loads local settings. Each
    /// reference is null-checked, so a scene that leaves a field unassigned skips that step instead
    /// of throwing. Settings load only after all of those Init calls have run. Managers not listed
    /// here, such as HeroSpawnManager or BedManager, get no call from this method.
    /// </summary>
    public void PostInitialize()
    {
        if (InGameTimeEventManager != null)
        {
            InGameTimeEventManager.Init();    
        }

        if (RealTimeEventManager != null)
        {
            RealTimeEventManager.Init();
        }

        if (InnHeroCountManager != null)
        {
            InnHeroCountManager.Init();
        }
        
        if (InnCitizenCountManager != null)
        {
            InnCitizenCountManager.Init();   
        }
        
        if (CameraManager != null)
        {
            CameraManager.Init();
        }

        if (PathFinderManager != null)
        {
            PathFinderManager.Init();
        }

        if (SettingHolder != null)
        {
            SettingHolder.LoadLocalSetting();
        }
    }
}
