/*
 * Groups one player's data managers and builds each of them at construction, so creating
 * PlayerData needs GameInstance.Instance to exist. Other code reaches a manager through this
 * object, as MissionManager does with GameInstance.Instance.PlayerData.MailBox and LocalStorage.
 */
using Assets._02.Scripts.MailBox;

public class PlayerData
{
    /// <summary>
    /// AccountData and InventoryData are set at declaration; the other managers stay unset until
    /// the constructor body runs.
    /// </summary>
    public AccountData AccountData = new AccountData();
    public LevelDataManager LevelManager = null;
    public ItemInventoryData InventoryData = new ItemInventoryData();
    public HeroDataManager HeroManager = null;
    public PartyDataManager PartyManager = null;
    public StageDataManager StageManager = null;
    public InnCustomManager InnCustomManager;
    public MissionManager MissionManager;
    public StoreDataManager StoreDataManager = null;
    public MailBox MailBox;
    public LocalStorageDataManager LocalStorage;
    public FormationDataManager FormationDataManager;
    public BlacksmithLaborManager BlacksmithLaborManager;
    public RestaurantDataManager RestaurantDataManager;
    public AlchemyDataManager AlchemyDataManager;
    public PubRequestDataManager PubRequestDataManager;
    public TrainingDataManager TrainingDataManager;
    public AdventQuestDataManager AdventQuestDataManager;
    public AdventStageDataManager AdventStageDataManager;
    public MainQuestDataManager MainQuestDataManager;
    public ScenarioDungeonStageDataManager ScenarioDungeonStageDataManager;
    public ExplorationRegionDataManager ExplorationRegionDataManager;
    public RecentlyEnteredDungeonDataManager RecentlyEnteredDungeonDataManager;
    public HonorShopDataManager HonorShopDataManager;
    public CashShopDataManager CashShopDataManager;

    public PlayerData()
    {
        // LevelDataManager is made through CommonProcedure.CreateObjectUnder with the GameInstance
        // game object and a name. HeroDataManager and StageDataManager come from their Create
        // factories, and the rest from plain constructors.
        LevelManager = CommonProcedure.CreateObjectUnder<LevelDataManager>(GameInstance.Instance.gameObject, "LevelDataManager");
        HeroManager = HeroDataManager.Create();
        PartyManager = new PartyDataManager();
        StageManager = StageDataManager.Create();

        InnCustomManager = new InnCustomManager();
        // Built empty; its counters and lists fill only through later calls such as
        // LoadFromServer.
        MissionManager = new MissionManager();
        StoreDataManager = new StoreDataManager();
        MailBox = new MailBox();
        LocalStorage = new LocalStorageDataManager();
        FormationDataManager = new FormationDataManager();
        RestaurantDataManager = new RestaurantDataManager();
        BlacksmithLaborManager = new BlacksmithLaborManager();
        AlchemyDataManager = new AlchemyDataManager();
        PubRequestDataManager = new PubRequestDataManager();
        TrainingDataManager = new TrainingDataManager();
        AdventQuestDataManager = new AdventQuestDataManager();
        AdventStageDataManager = new AdventStageDataManager();
        MainQuestDataManager = new MainQuestDataManager();
        ScenarioDungeonStageDataManager = new ScenarioDungeonStageDataManager();
        ExplorationRegionDataManager = new ExplorationRegionDataManager();
        RecentlyEnteredDungeonDataManager = new RecentlyEnteredDungeonDataManager();
        HonorShopDataManager = new HonorShopDataManager();
        CashShopDataManager = new CashShopDataManager();
    }
}
