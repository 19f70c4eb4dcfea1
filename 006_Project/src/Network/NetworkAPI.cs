/*
 * Builds one object per game feature area and exposes each through a read-only property, so
 * callers reach every feature through a single NetworkAPI instance. Every one of those objects is
 * constructed around the same RawClient reference. Beyond holding them, the class only writes two
 * identifying headers, the session index and the account ID, onto that shared client. RawClient
 * copies its header table into a request at the moment it is actually sent, so a header set here
 * also applies to requests still waiting in its queue.
 */
using System;
using Inn.Network.API.Definitions.Network.Datas;
using Inn.Network.API.Definitions.Network.RawClients;
using gartaVel.Engine.Serialize;
using Inn.Network.API.Definitions.Network;
using Inn.Network.API.Definitions.Network.Packets;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Network.Datas.Account;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.Network.Datas.Arena;
using Inn.Network.API.Definitions.Network.Datas.Auth;
using Inn.Network.API.Definitions.Network.Datas.AutoEarning;
using Inn.Network.API.Definitions.Network.Datas.BedRoom;
using Inn.Network.API.Definitions.Network.Datas.CashShop;
using Inn.Network.API.Definitions.Network.Datas.Exploration;
using Inn.Network.API.Definitions.Network.Datas.GameRoom;
using Inn.Network.API.Definitions.Network.Datas.Hero;
using Inn.Network.API.Definitions.Network.Datas.Hotkey;
using Inn.Network.API.Definitions.Network.Datas.Dungeon;
using Inn.Network.API.Definitions.Network.Datas.InnCustomize;
using Inn.Network.API.Definitions.Network.Datas.Intro;
using Inn.Network.API.Definitions.Network.Datas.Item;
using Inn.Network.API.Definitions.Network.Datas.LogError;
using Inn.Network.API.Definitions.Network.Datas.MailBox;
using Inn.Network.API.Definitions.Network.Datas.Quest;
using Inn.Network.API.Definitions.Network.Datas.Store;
using Inn.Network.API.Definitions.Network.Datas.Tutorial;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Network.Datas.Restaurant;
using Inn.Network.API.Definitions.Network.Datas.Inventory;
using Inn.Network.API.Definitions.Network.Datas.Stamina;
using Inn.Network.API.Definitions.Network.Datas.MercenaryBroker;
using Inn.Network.API.Definitions.Network.Datas.AttendCheck;
using Inn.Network.API.Definitions.Network.Datas.Party;
using Inn.Network.API.Definitions.Network.Datas.Formation;
using Inn.Network.API.Definitions.Network.Datas.TrainingRoom;
using Inn.Network.API.Definitions.Network.Datas.Friend;
using Inn.Network.API.Definitions.Network.Datas.Enforcement;
using Inn.Network.API.Definitions.Network.Datas.Alchemy;
using Inn.Network.API.Definitions.Network.Datas.PubRequest;
using Inn.Network.API.Definitions.Network.Datas.AdventQuest;
using Inn.Network.API.Definitions.Network.Datas.MainQuest;
using Inn.Network.API.Definitions.Network.Datas.InAppPurchase;
using Inn.Network.API.Definitions.Network.Datas.Advertisement;
using Inn.Network.API.Definitions.Network.Datas.HonorShop;
using Inn.Network.API.Definitions.Network.Datas.MaintenanceStatus;
using Inn.Network.API.Definitions.Network.Datas.AppleReviewStatus;
using Inn.Network.API.Definitions.Network.Datas.Version;
using Inn.Network.API.Definitions.Network.Datas.CollectEvent;
using Inn.Network.API.Definitions.Network.Datas.TouchEvent;
using Inn.Network.API.Definitions.Network.Datas.CompatibleVersion;
using Inn.Network.API.Definitions.Network.Datas.Arena.HonorArena;

namespace Inn.Client.Network
{
    using Inn.Client.Network.RawClients;
    using Inn.Client.Network.Services;

    /// <summary>
    /// Sends nothing itself; its only state is the client reference and the feature objects built
    /// from it.
    /// </summary>
    public class NetworkAPI
    {
        /// <summary>
        /// Kept so the header setters below write to the same client the feature objects were
        /// constructed with.
        /// </summary>
        private RawClient rawClient;

        /// <summary>
        /// Each of these properties is assigned exactly once, in the constructor, and has a private
        /// setter, so a given NetworkAPI always hands out the same instance for each feature.
        /// </summary>
        public Account Account { get; private set; }
        public Arena Arena { get; private set; }
        public HonorArena HonorArena { get; private set; }
        public Auth Auth { get; private set; }
        public AutoEarning AutoEarning { get; private set; }
        public BedRoom BedRoom { get; private set; }
        public CashShop CashShop { get; private set; }
        public Exploration Exploration { get; private set; }
        public GameRoom GameRoom { get; private set; }
        public Hero Hero { get; private set; }
        public Hotkey Hotkey { get; private set; }
        public DungeonMission DungeonMission { get; private set; }
        public ScenarioDungeon ScenarioDungeon { get; private set; }
        public GuerrillaDungeon GuerrillaDungeon { get; private set; }
        public WeeklyDungeon WeeklyDungeon { get; private set; }
        public AdventDungeon AdventDungeon { get; private set; }
        public InnCustomize InnCustomize { get; private set; }
        public Intro Intro { get; private set; }
        public Item Item { get; private set; }
        public LogError LogError { get; private set; }
        public MailBox MailBox { get; private set; }
        public Quest Quest { get; private set; }
        public Store Store { get; private set; }
        public Tutorial Tutorial { get; private set; }
        public Restaurant Restaurant { get; private set; }
        public Inventory Inventory { get; private set; }
        public Stamina Stamina { get; private set; }
        public MercenaryBroker MercenaryBroker { get; private set; }
        public AttendCheck AttendCheck { get; private set; }
        public Party Party { get; private set; }
        public Formation Formation { get; private set; }
        public TrainingRoom TrainingRoom { get; private set; }
        public Friend Friend { get; private set; }
        public Alchemy Alchemy { get; private set; }
        public PubRequest PubRequest { get; private set; }
        public AdventQuest AdventQuest { get; private set; }
        public MainQuest MainQuest { get; private set; }
        public InAppPurchase InAppPurchase { get; private set; }
        public Advertisement Advertisement { get; private set; }
        public HonorShop HonorShop { get; private set; }
        public MaintenanceStatus MaintenanceStatus { get; private set; }
        public AppleReviewStatus AppleReviewStatus { get; private set; }
        public Version Version { get; private set; }
        public CollectEvent CollectEvent { get; private set; }
        public TouchEvent TouchEvent { get; private set; }
        public CompatibleVersion CompatibleVersion { get; private set; }
        public RetryDungeon RetryDungeon { get; private set; }

        /// <summary>
        /// Creates every feature object up front, in the order listed, each receiving the very same
        /// RawClient reference rather than a copy, so they all sit on one client's header table,
        /// packet counter and request queue.
        /// </summary>
        public NetworkAPI(RawClient rawClient)
        {
            this.rawClient = rawClient;

            Account = new Account(rawClient);
            Arena = new Arena(rawClient);
            HonorArena = new HonorArena(rawClient);
            Auth = new Auth(rawClient);
            AutoEarning = new AutoEarning(rawClient);
            BedRoom = new BedRoom(rawClient);
            CashShop = new CashShop(rawClient);
            Exploration = new Exploration(rawClient);
            GameRoom = new GameRoom(rawClient);
            Hero = new Hero(rawClient);
            Hotkey = new Hotkey(rawClient);
            DungeonMission = new DungeonMission(rawClient);
            ScenarioDungeon = new ScenarioDungeon(rawClient);
            GuerrillaDungeon = new GuerrillaDungeon(rawClient);
            WeeklyDungeon = new WeeklyDungeon(rawClient);
            AdventDungeon = new AdventDungeon(rawClient);
            InnCustomize = new InnCustomize(rawClient);
            Intro = new Intro(rawClient);
            Item = new Item(rawClient);
            LogError = new LogError(rawClient);
            MailBox = new MailBox(rawClient);
            Quest = new Quest(rawClient);
            Store = new Store(rawClient);
            Tutorial = new Tutorial(rawClient);
            Restaurant = new Restaurant(rawClient);
            Inventory = new Inventory(rawClient);
            Stamina = new Stamina(rawClient);
            MercenaryBroker = new MercenaryBroker(rawClient);
            AttendCheck = new AttendCheck(rawClient);
            Party = new Party(rawClient);
            Formation = new Formation(rawClient);
            TrainingRoom = new TrainingRoom(rawClient);
            Friend = new Friend(rawClient);
            Alchemy = new Alchemy(rawClient);
            PubRequest = new PubRequest(rawClient);
            AdventQuest = new AdventQuest(rawClient);
            MainQuest = new MainQuest(rawClient);
            InAppPurchase = new InAppPurchase(rawClient);
            Advertisement = new Advertisement(rawClient);
            HonorShop = new HonorShop(rawClient);
            MaintenanceStatus = new MaintenanceStatus(rawClient);
            AppleReviewStatus = new AppleReviewStatus(rawClient);
            Version = new Version(rawClient);
            CollectEvent = new CollectEvent(rawClient);
            TouchEvent = new TouchEvent(rawClient);
            CompatibleVersion = new CompatibleVersion(rawClient);
            RetryDungeon = new RetryDungeon(rawClient);
        }

        /// <summary>
        /// Stores the int as its decimal string under "sessionindex", so 42 goes out as the header
        /// value "42"; a later call replaces the value because SetHeader assigns by key.
        /// </summary>
        public void SetSessionIndex(int sessionIndex)
        {
            rawClient.SetHeader("sessionindex", sessionIndex.ToString());
        }

        /// <summary>
        /// Stores the account ID as given under "accountid"; a later call overwrites it, and the
        /// value reaches the server with the next request RawClient sends, including ones already
        /// queued.
        /// </summary>
        public void SetAccountID(string accountID)
        {
            rawClient.SetHeader("accountid", accountID);
        }
    }
}
