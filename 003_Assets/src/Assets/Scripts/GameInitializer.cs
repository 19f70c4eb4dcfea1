/*
 * Runs game startup from the title screen to a playable inn, filling a loading bar as it goes.
 * ShowTitleScreen shows the title and creates the LevelInitializer; StartInitializingGame then
 * removes the title and starts InitializingCoroutine with the server's AccountInfo. The coroutine
 * loads text and spec data, then starts atlas, sound, effect, actor and level loads side by side,
 * and then waits on each one in turn. After that it feeds the AccountInfo to the player data
 * managers, shows the main UI, registers timer events and starts the tutorial. Last, it raises
 * InitializeCoroutineEnd and sets the static flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets._02.Scripts.InnCustomizing.FloorReinforces;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class GameInitializer : MonoBehaviour
{
    public GameObject TitleScreen;
    public GameObject BlindObjectFor16x10Screen;

    /// <summary>
    /// Created only in ShowTitleScreen, so that method must run before StartInitializingGame; the
    /// coroutine uses this for every level build and wait.
    /// </summary>
    private LevelInitializer levelInitializer;

    /// <summary>
    /// Raised once near the end of the coroutine, before the loading screen is hidden and before
    /// IsInitialized becomes true.
    /// </summary>
    public static event Action InitializeCoroutineEnd;

    /// <summary>
    /// Set true right after InitializeCoroutineEnd is raised; nothing here sets it back to false.
    /// </summary>
    public static bool IsInitializeCoroutineEnd { get; private set; }

    /// <summary>
    /// False from the moment StartInitializingGame runs until the coroutine has hidden the loading
    /// screen and checked the notice; it turns true just before the dungeon-retry prompt.
    /// </summary>
    public static bool IsInitialized { get; private set; }

    public void ShowTitleScreen()
    {
        TitleScreen.gameObject.SetActive(true);
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.Hide();
        levelInitializer = new LevelInitializer();
    }

    public void StartInitializingGame(AccountInfo info)
    {
        IsInitialized = false;
        TitleScreen.gameObject.SetActive(false);
        // PrepareLoading runs before DestroyImmediate, which removes the title object at once
        // instead of at the end of the frame.
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.PrepareLoading();
        DestroyImmediate(TitleScreen);

        //레벨로딩 UI에서 마지막 로딩상태가 이전로딩 UI인 TitleScreen에 보여지는 것 방지.
        MainViewTargetGroupController.Instance.InnView.TurnOffView();

        StartCoroutine(InitializingCoroutine(info));
    }

    /// <summary>
    /// Invoked once, on the frame the loading screen is hidden.
    /// </summary>
    public Action OnLoadingScreenClosed;

    private IEnumerator InitializingCoroutine(AccountInfo info)
    {
        // The loading-bar maximum works out to 72 + 2 × (number of levels); for example, 3 levels
        // give 72 + 6 = 78 units.
        int TotalLoadingCount = 13; //액터와 UI 로딩 100%에 1씩 증가
        var levelInventory = new List<LevelInfo>(info.LevelInventory.Values);
        TotalLoadingCount += levelInventory.Count * 2; //레벨 정보 구축하는데 2씩 증가.
        TotalLoadingCount += 8; //프랍 액터 이펙트 사운드 프리로딩 초기화에서 2씩. 모두 8
        TotalLoadingCount += 10; //2 ~ 10
        TotalLoadingCount++; //11
        int textLoadStateMax = 20;
        TotalLoadingCount += textLoadStateMax; //12~31

        TotalLoadingCount += 20;

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.SetLoadingMaxValue(TotalLoadingCount);


        // Holds the units already credited, so that each poll adds only the difference to the bar.
        int oldProgress = 0;

        // The text preload and its 20 units happen only when resources come from asset bundles.
        if (ResourceManager.LoadThroughAssetBundle)
        {
            TextAssetManager.Instance.PreLoadAsset();

            int maxLoadedTextCount = TextAssetManager.Instance.LoadTargetCount;
            for (;;)
            {
                int curLoadedTextCount = TextAssetManager.Instance.LoadCurrentCount;
                // Scales text progress onto 20 units and truncates the result; for example, 50 of
                // 200 loaded gives 0.25 × 20 = 5 units, and 59 of 200 also gives 5.
                int progress = (int) ((float) curLoadedTextCount / maxLoadedTextCount * textLoadStateMax);
                if (oldProgress < progress)
                {
                    GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(progress - oldProgress);
                    oldProgress = progress;
                }

                if (curLoadedTextCount >= maxLoadedTextCount)
                {
                    break;
                }

                // Polls once per frame until every target text asset is counted.
                yield return null;
            }
        }

        GameInstance.InitializeSpecManagersAfterPatchLoad(false);

        // Reset because SpecLoadedCount counts from zero, separately from the text progress.
        oldProgress = 0;
        for (;;)
        {
            int curProgress = GameInstance.Instance.SpecLoadedCount;
            if (oldProgress < curProgress)
            {
                GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(curProgress - oldProgress);
                oldProgress = curProgress;
            }

            // The spec loading stage ends only when SpecLoadedCount reaches 20, which matches the
            // last 20 units added to the budget; there is no timeout.
            if (curProgress >= 20)
            {
                break;
            }

            yield return null;
        }

        // These loaders are started without being awaited, so they run side by side. The
        // yield-return waits further down block on them one at a time.
        StartCoroutine(GameInstance.Instance.ResourceManager.AtlasLoader.LoadAtlasAssetsCoroutine(this));
        StartCoroutine(GameInstance.Instance.SoundControl.bgmManager.LoadBGMs(mono: GameInstance.Instance.SoundControl, gameInitializer: this));
        // The user actor is created here and awaited later through
        // WaitForUserActorCreationAndFinalizeStatus.
        GameInstance.Instance.CreateUserActor();
        StartCoroutine(GameInstance.Instance.PropActorEffectPreloader.Preload());
        StartCoroutine(GameInstance.Instance.PropActorSoundPreloader.Preload());
        InitAccountData(info);
        StartCoroutine(GameInstance.Instance.GlobalEffectSoundManager.Init());
        StartCoroutine(GameInstance.Instance.CommonEffectManager.LoadEffects());

        // Starts a build for every level at once; the matching waits come after the user actor is
        // ready.
        for (int i = 0; i < levelInventory.Count; i++)
        {
            StartCoroutine(levelInitializer.BuildLevelInstance(levelInventory[i], hasFloor: true));
        }

        // Yielding a started coroutine suspends this one until the nested coroutine finishes.
        yield return StartCoroutine(levelInitializer.InitLevelBottomDeco(this));
        yield return StartCoroutine(GameInstance.Instance.PropActorEffectPreloader.WaitPreload());
        yield return StartCoroutine(GameInstance.Instance.PropActorSoundPreloader.WaitPreload());
        yield return StartCoroutine(GameInstance.Instance.GlobalEffectSoundManager.WaitInitialization());

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        yield return StartCoroutine(GameInstance.Instance.SoundControl.bgmManager.WaitLoadBGMs());

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        yield return StartCoroutine(GameInstance.Instance.CommonEffectManager.WaitLoadDone());

        yield return StartCoroutine(WaitForAtlasLoading(info.ShowSynopsisFlag));

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        yield return StartCoroutine(GameInstance.Instance.WaitForUserActorCreationAndFinalizeStatus());
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        // Waits for each level in inventory order and adds 2 units per level, which matches the 2
        // per level counted in the budget.
        for (int i = 0; i < levelInventory.Count; i++)
        {
            yield return StartCoroutine(levelInitializer.WaitForLevelBuildAndAttachUI(levelInventory[i]));
            GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(2);
        }

        GameInstance.Instance.BlacksmithWorkbenchManager.Init();

        GameInstance.Instance.PlayerData.HeroManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.InventoryData.LoadFromServer(info);

        // Yielding 0 pauses for one frame, so the loading bar can redraw between batches of
        // server-data loading.
        yield return 0;
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        GameInstance.Instance.PlayerData.LocalStorage.Load();
        GameInstance.Instance.PlayerData.FormationDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.RestaurantDataManager.LoadFromServer(info);

        yield return 0;
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        GameInstance.Instance.PlayerData.BlacksmithLaborManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.MainQuestDataManager.LoadFromServer(info);

        GameInstance.Instance.GlobalObjects.InnBottomMenu.Initializer.InitializeUIMenu();
        // The bottom menu is built now but kept hidden until the one-second wait near the end.
        GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject.SetActive(false);

        GameInstance.Instance.PlayerData.PubRequestDataManager.SetNewIcon();
        GameInstance.Instance.PlayerData.AlchemyDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.PubRequestDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.TrainingDataManager.LoadFromServer(info);

        yield return 0;
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        // Mission state comes first from the server, then from the local can-clear data, and only
        // then is it checked.
        GameInstance.Instance.PlayerData.MissionManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.MissionManager.LoadCanClearInfoFromLocalData();
        GameInstance.Instance.PlayerData.MissionManager.CheckCanClear();

        GameInstance.Instance.PlayerData.AdventQuestDataManager.LoadFromServer(info);

        GameInstance.Instance.PlayerData.AdventStageDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.ScenarioDungeonStageDataManager.LoadFromServer(info);
        // Marks cleared stages after the advent and scenario stage data managers are loaded from
        // the server.
        OpenScenarioStages(info);
        OpenAdventStages(info);

        GameInstance.Instance.PlayerData.ExplorationRegionDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.RecentlyEnteredDungeonDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.HonorShopDataManager.LoadFromServer(info);
        GameInstance.Instance.PlayerData.CashShopDataManager.LoadFromServer(info);
        GameInstance.Instance.BedManager.LoadFromServer(info);

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        GameInstance.Instance.ExplorationManager.LoadFromServer(info);

        GameInstance.Instance.HonorArenaBoastingManager.SetWinnerCharacter();
        GameInstance.Instance.HonorArenaGrandSlamRuneShoppingManager.CheckSuperGrandSlamRuneToSell();
        GameInstance.Instance.MercenaryBrokerManager.LoadFromServer(info);
        FloorReinforce.MakeHeroesWork();

        MainViewTargetGroupController.Instance.ExplorationView.Init();

        // TimeScaler is cleared before play begins.
        GameInstance.Instance.TimeScaler.Clear();

        GameInstance.Instance.SoundControl.bgmManager.PlayBGM(BGMType.Tavern);

        GameInstance.Instance.PlayerData.AccountData.LoadLastShownLevelUpDataFromLocalData();

        yield return StartCoroutine(GameInstance.Instance.GlobalObjects.SkillRangeProjector.initialize());
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);

        //레벨데이터에서 처리해야 하지만 아직 ߱이벤트 및 방면움직임 패킷 처리관련  이벤트 처리에서 전체 레벨 때문에 문제가 생김 .
        // 이벤트에서 전체 레벨데이터를 조회 하는 시점이 와서 방문님이 들어오기전에 이벤트가 레벨데이터에서 처리되는 문제 때문에 여기에서 처리.
        GameInstance.Instance.PlayerData.LevelManager.ForEachLevelData(lvData =>
        {
            lvData.OnFirstAppeared(ScreenType.Inn);
        });

        GameInstance.Instance.SoundControl.innLevelManager.AdjustSounds();

        // IsGameStarted becomes true before the advent, weekly and guerrilla dungeon managers are
        // initialized from the AccountInfo.
        GameInstance.Instance.IsGameStarted = true;
        GameInstance.Instance.AdventDungeonDataManager.Init(info);
        GameInstance.Instance.WeeklyDungeonDataManager.Init(info);
        GameInstance.Instance.GuerrillaDungeonDataManager.Init(info);

        MainViewTargetGroupController.Instance.InitViewsOnPlay();

        // WaitForSeconds uses scaled game time, so this pause follows Time.timeScale.
        yield return new WaitForSeconds(1f);

        MainTopPanel.Instance.gameObject.SetActive(true);
        MainTopPanel.Instance.StaminaCounter.UpdateStamina();
        GameInstance.Instance.GlobalObjects.InnBottomMenu.gameObject.SetActive(true);
        MainUiConnector.Instance.SystemMessageController.SetStarted();

        // The permanent timer is registered before both event managers process their events, so it
        // takes part in this first pass.
        RegisterInitialTimerEvents();
        GameInstance.Instance.InGameTimeEventManager.ProcessEvents();
        GameInstance.Instance.RealTimeEventManager.ProcessEvents();

        // Sets the maximum inn hero count from the account level that was loaded earlier.
        GameInstance.Instance.InnHeroCountManager.AdjustMaxInnHeroesCount(GameInstance.Instance.PlayerData.AccountData.AccountLevel);

        GameInstance.Instance.TutorialManager.Init();
        TutorialManager.ActivateTutorialObjectAndStart(info.CurrentTutorialName);

        MenuItemNewIconControlProcedure.Init();
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        // New main quests are checked only when no tutorial is running, meaning the tutorial name
        // is null or empty.
        if (info.CurrentTutorialName == string.Empty || info.CurrentTutorialName == null)
        {
            GameInstance.Instance.PlayerData.MainQuestDataManager.CheckNewMainQuest();
        }

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        BlindObjectFor16x10Screen.SetActive(true);

        // The event is null when nothing is subscribed, hence the check.
        if (InitializeCoroutineEnd != null)
        {
            InitializeCoroutineEnd();
        }
        IsInitializeCoroutineEnd = true;

        Assets._02.Scripts.CashShops.CashShopCostProcedure.GetAllProductsCost();
        GameInstance.Instance.GlobalObjects.Purchaser.InitializePurchasing();

        // Waits one frame after the purchase setup calls before hiding the loading screen.
        yield return null;
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.Hide();

        if (OnLoadingScreenClosed != null)
        {
            OnLoadingScreenClosed();
        }

        AdvertisementProcedure.PropClickedCount = 0;
        ResolutionSetting.RecreateRenderTextures();

        // The notice window opens when the stored next-notice time is at or before the current
        // time.
        UTCDateTime notiTime = new UTCDateTime(GameInstance.Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.NextNoticeTime));
        if (notiTime <= TimeManager.Now())
        {
            UiWinNotice.Create();
        }

        PlatformAccountProcedure.TryInitialize();

        IsInitialized = true;

        // The retry prompt comes only after IsInitialized is true.
        if (info.HasUnfinishedDungeonRecord)
        {
            GameInstance.Instance.DungeonRecoverControl.AskDungeonRetry();
        }
    }

    /// <summary>
    /// Polls once per frame until the UI atlas assets are done, with no timeout; the flag argument
    /// plays no part in the loop.
    /// </summary>
    private IEnumerator WaitForAtlasLoading(bool showSynopsis)
    {
        while (!GameInstance.Instance.ResourceManager.AtlasLoader.UIAssetLoadDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Registers the inn hero count check as a permanent in-game time event, passing CheckInterval
    /// for both of the first two arguments and timeEventCallback as the handler.
    /// </summary>
    private void RegisterInitialTimerEvents()
    {
        GameInstance.Instance.InGameTimeEventManager.RegisterPermanentEvent(
            GameInstance.Instance.GlobalObjects.InnHeroCountManager.CheckInterval,
            GameInstance.Instance.GlobalObjects.InnHeroCountManager.CheckInterval,
            GameInstance.Instance.GlobalObjects.InnHeroCountManager.timeEventCallback);
    }

    /// <summary>
    /// Marks each cleared scenario stage name in StageClearInfoManager; an empty list leaves it
    /// unchanged.
    /// </summary>
    private void OpenScenarioStages(AccountInfo info)
    {
        var cleared = info.ClearedScenarioDungeonStageNames;
        for (int i = 0; i < cleared.Count; i++)
        {
            GameInstance.Instance.StageClearInfoManager.SetAsCleared(StageType.Scenario, cleared[i]);
        }
    }

    /// <summary>
    /// Does the same as OpenScenarioStages for advent stages, using StageType.Advent.
    /// </summary>
    private void OpenAdventStages(AccountInfo info)
    {
        var cleared = info.ClearedAdventDungeonStageNames;
        for (var i = 0; i < cleared.Count; i++)
        {
            GameInstance.Instance.StageClearInfoManager.SetAsCleared(StageType.Advent, cleared[i]);
        }
    }

    /// <summary>
    /// Passes the AccountInfo to the account data. It runs before the level builds and other
    /// loaders started after it.
    /// </summary>
    private void InitAccountData(AccountInfo info)
    {
        GameInstance.Instance.PlayerData.AccountData.InitAccountData(info);
    }
}
