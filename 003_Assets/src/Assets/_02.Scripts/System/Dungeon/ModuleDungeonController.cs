/*
 * Runs one party's dungeon from start to finish. It builds the stage, swaps in fresh hero actors,
 * preloads the first wave's monsters, plays the entry camera and the opening story, and starts
 * battle. When a boss wave is cleared, it poses the heroes, plays the clear camera and hands off
 * to the subclass's OnStageCleared. The stage and waveList fields are set during creation and read
 * by nearly every method, so those methods work only while a stage exists.
 * DestroyAllActiveDungeonLevels ends that period. The intro battle is split into two coroutines,
 * and the second relies on state the first leaves behind. A static helper picks the active
 * controller instance by playing status or by stage type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inn.Client.Network;
using Inn.Network.API.Definitions;
using Inn.Network.API.Definitions.Dummy;
using Inn.Network.API.Definitions.Rest;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle;
using Inn.Network.API.Definitions.Types;
using MainQuestCore;
using UnityEngine;

/// <summary>
/// Holds the shared creation, battle and victory flow; subclasses supply the stage-type-specific
/// callbacks and reward handling through the abstract members.
/// </summary>
public abstract class ModuleDungeonControllerBase : MonoBehaviour, Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController
{
    /// <summary>
    /// Called once the stage, heroes and preloaded monsters exist, just before the UI is
    /// initialised, in both CreateDungeonAndAssignHeroes and intro part B.
    /// </summary>
    public abstract void OnStageInit();

    /// <summary>
    /// Called as the final step of WaitRealEndingAndClear, after the victory poses and the clear
    /// camera or treasure box sequence.
    /// </summary>
    public abstract void OnStageCleared();

    /// <summary>
    /// This and the two party callbacks below are subscribed to the matching LevelData events in
    /// BuildStageForParty, so the subclass code runs whenever the level raises them.
    /// </summary>
    public abstract void OnAllWaveEnemyDied(LevelData lvData, HeroData lastEnemy);

    public abstract void OnPartyMemberDied(LevelData lvData, HeroData hero);

    public abstract void OnAllPartyMemberDied(LevelData lvData, HeroData hero);

    public abstract ScreenType ScreenType { get; }

    public abstract void SendReturnToInnInfo();

    public abstract void OpenRewardPopUp();

    /// <summary>
    /// Explicit interface member returning the inspector-assigned UIController field.
    /// </summary>
    ModuleDungeonUIController Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController.GetUIController()
    {
        return UIController;
    }

    /// <summary>
    /// Returns this component, so interface callers can start coroutines on it.
    /// </summary>
    MonoBehaviour Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController.GetMonoBehaviour()
    {
        return this;
    }

    /// <summary>
    /// Set by BuildStageForParty and set to null by DestroyAllActiveDungeonLevels. Only
    /// StartDustShaking, StopDustShaking and IsCurrentStageSetReadyForTutorial check it for null;
    /// everything else requires it to be set.
    /// </summary>
    private StageData stage;
    /// <summary>
    /// Wave data looked up from the stage's WaveGroupName; index 0 is the first wave, used for
    /// monster counts, spawning and the boss check.
    /// </summary>
    private List<WaveSpecManager.WaveData> waveList;

    public ModuleDungeonUIController UIController;
    /// <summary>
    /// True while the beginning story is playing; both creation coroutines loop on it frame by
    /// frame before spawning monsters.
    /// </summary>
    public bool InStoryMode;

    public bool IsStageCleared { get; set; }
    public bool AllPartyDied { get; set; }
    /// <summary>
    /// Cleared by Init and by RemoveDungeonAndHeroActors; set to true only when the scenario-view
    /// entry camera sequence starts.
    /// </summary>
    public bool IsStageReady { get; private set; }

    protected ModuleDungeonCameraMoveControl cameraMoveControl;

    private WaveControl waveControl;

    public UIPanel MenuPanel;

    /// <summary>
    /// Both lists read through stage, so accessing them after teardown dereferences null.
    /// </summary>
    public List<HeroActor> AllEnemyList { get { return stage.LevelData.EnemyActors; } }
    public List<HeroActor> AllFriendList { get { return stage.LevelData.FriendActors; } }

    /// <summary>
    /// Reset in Init and set at the start of WaitRealEndingAndClear.
    /// </summary>
    public bool IsBossDefeated { get; private set; }

    void Awake()
    {
        // Created in Awake so it already exists when Init calls Reset on it.
        cameraMoveControl = new ModuleDungeonCameraMoveControl();
    }

    /// <summary>
    /// Resets the per-run flags, including finalBossAppeared, so a reused controller does not carry
    /// boss state from an earlier run. It then turns on the scenario dungeon view's camera whatever
    /// the controller's own dungeon type is.
    /// </summary>
    private void Init()
    {
        IsStageReady = false;
        finalBossAppeared = false;
        IsBossDefeated = false;
        InitToStoryBeginCheckerForTutorial = true;

        cameraMoveControl.Reset();

        var scenarioDungeonView = MainViewTargetGroupController.Instance.GetView(global::ScreenType.ScenarioDungeon) as ScenarioDungeonView;
        scenarioDungeonView.TurnOnCamera();
    }

    /// <summary>
    /// With fromRebirth, the rebirth camera starts as a coroutine that is not awaited, so the
    /// method returns immediately.
    /// </summary>
    public void ResetDeathFlag(bool fromRebirth)
    {
        AllPartyDied = false;
        IsStageCleared = false;

        if (fromRebirth)
            StartCoroutine(cameraMoveControl.PlayRebirthCamera());
    }

    /// <summary>
    /// Creates a fresh StageData and waits for the StageManager to fill it. Level events are
    /// subscribed only after that because LevelData comes from the filled stage.
    /// </summary>
    private IEnumerator BuildStageForParty(PartyData party)
    {
        var targetStageSpec = party.TargetStageSpec;

        this.stage = new StageData();

        yield return StartCoroutine(GameInstance.Instance.PlayerData.StageManager.CreateStage(targetStageSpec, this.stage));

        var targetLevel = this.stage.LevelData;

        targetLevel.OnPartyMemberDiedEvent += OnPartyMemberDied;
        targetLevel.OnAllPartyMemberDiedEvent += OnAllPartyMemberDied;
        targetLevel.OnAllWaveEnemyDiedEvent += OnAllWaveEnemyDied;
        // Boss death and dungeon clear are handled here in the base class rather than by a
        // subclass.
        targetLevel.OnBossEnemyDiedEvent += OnBossEnemyDied;
        targetLevel.OnDungeonClearedEvent += OnDungeonCleared;

        var lvRendering = stage.LevelData.LvRendering;
        // Creates the dust control that StartDustShaking and StopDustShaking later use.
        lvRendering.CreateDungeonDustControl();
    }

    /// <summary>
    /// Uses the door level, which may be null and is checked, whereas the foreground helpers below
    /// use the main level and check only the module object.
    /// </summary>
    private void ShowDungeonWallBG()
    {
        var stageSpot = stage.DoorLevelData;
        if (stageSpot != null)
        {
            var dungeonModuleBG = stageSpot.LvRendering.BoxConnector.DungeonModuleBG;
            if (dungeonModuleBG != null)
            {
                dungeonModuleBG.SetActive(true);
                // Both the GameObject and its Renderer are switched, so the wall becomes visible
                // even if either had been turned off on its own.
                dungeonModuleBG.GetComponent<Renderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// The foreground wall is shown only around the entry and clear camera sequences and is hidden
    /// again right after each one.
    /// </summary>
    private void ShowDungeonWallFG()
    {
        var stageSpot = stage.LevelData;
        var dungeonModuleFG = stageSpot.LvRendering.BoxConnector.DungeonModuleFG;
        if (dungeonModuleFG != null)
        {
            dungeonModuleFG.SetActive(true);
            dungeonModuleFG.GetComponent<Renderer>().enabled = true;
        }
    }

    private void HideDungeonWallFG()
    {
        var stageSpot = stage.LevelData;
        var dungeonModuleFG = stageSpot.LvRendering.BoxConnector.DungeonModuleFG;
        if (dungeonModuleFG != null)
        {
            dungeonModuleFG.SetActive(false);
            dungeonModuleFG.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Needs at least one friend actor, since the party id is read from the first one.
    /// </summary>
    private void RemoveDungeonAndHeroActors(LevelData lvData)
    {
        var partyId = lvData.FriendActors[0].HeroData.OwnerPartyID;
        var targetParty = GameInstance.Instance.PlayerData.PartyManager.FindByID(partyId);
        var heroes = new List<HeroData>();

        // The heroes are gathered into a separate list first, so the loop below does not iterate
        // the party it is removing heroes from.
        for (var i = 0; i < targetParty.HeroCount; i++)
        {
            var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(targetParty.HeroInstanceIdList[i]);
            heroes.Add(hero);
        }

        IsStageReady = false;
        for (var i = 0; i < heroes.Count; i++)
        {
            var hero = heroes[i];
            // Each hero leaves the dungeon with buffs reset and HP restored. For example, a MaxHP
            // of 120.5 becomes 120, because Convert.ToInt32 rounds halves to even.
            hero.Parameters.InitBuffs();
            targetParty.RemoveFromParty(hero);
            HeroProcedure.RemoveHeroActorOnly(hero);
           
            HeroProcedure.ModifyCurrentHP(hero, Convert.ToInt32(hero.Parameters.MaxHP()));

            hero.ActionType.ClearActionType(HeroActionType.Dungeon);
        }

        // The order matters: friends are cleared from the level and the party is removed before
        // the levels are destroyed, because DestroyAllActiveDungeonLevels sets stage to null.
        lvData.RemoveAllFriends();
        GameInstance.Instance.PlayerData.PartyManager.RemoveParty(partyId);
        DestroyAllActiveDungeonLevels();
        // Runs after the level data is removed, so the assets of the destroyed levels can be
        // released.
        Resources.UnloadUnusedAssets();

        var scenarioDungeonView = MainViewTargetGroupController.Instance.GetView(global::ScreenType.ScenarioDungeon) as ScenarioDungeonView;
        scenarioDungeonView.TurnOffCamera();
    }

    /// <summary>
    /// Stops every coroutine started on this component, including the endless CameraPositionUpdator
    /// loop, which would otherwise read a null stage on the next frame. Coroutines started through
    /// GameInstance.Instance, such as WaitRealEndingAndClear, are not stopped by this.
    /// </summary>
    protected void DestroyAllActiveDungeonLevels()
    {
        var lvData = stage.LevelData;
        StopAllCoroutines();
        GameInstance.Instance.PlayerData.LevelManager.RemoveLevelData(lvData);
        GameInstance.Instance.PlayerData.LevelManager.RemoveLevelData(stage.DoorLevelData);
        // Cleared only after both RemoveLevelData calls, because both of them read from the stage.
        stage = null;

        // 메뉴에서 꺼지는 경우와 대부분 동일하나, 아레나 스타트버튼 누르는 상황에서
        // 파티 정보를 삭제하기 때문에, 대표캐릭이 해당 던전에 있음으로 판단하여 화면에 표시합니다.
        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);
    }

    /// <summary>
    /// Subscribed to the level's dungeon-cleared event. The UI is terminated before the actors and
    /// levels are removed.
    /// </summary>
    public virtual void OnDungeonCleared(LevelData lvData)
    {
        var dungeonUi = UIController;
        dungeonUi.TerminateUI();
        RemoveDungeonAndHeroActors(lvData);
    }

    /// <summary>
    /// Sends the tutorial through the same teardown path, using the current level.
    /// </summary>
    public void ClearTutorialDungeon()
    {
        OnDungeonCleared(stage.LevelData);
    }

    private void StartDustShaking()
    {
        // Null-checked, so it does nothing before a stage is built or after teardown.
        if (stage != null) stage.LevelData.LvRendering.DungeonDustControl.BeginShaking();
    }

    private void StopDustShaking()
    {
        if (stage != null) stage.LevelData.LvRendering.DungeonDustControl.StopShaking();
    }

    private void CreateHeroesHeadEvents()
    {
        var heroes = stage.LevelData.FriendActors;
        for (var i = 0; i < heroes.Count; i++)
        {
            var hero = heroes[i];
            hero.CombatHeadEvent.MoveInToDungeon();
        }
    }

    /// <summary>
    /// Bosses get the boss life meter instead of a head event, plus a boss dialog when the stage is
    /// a scenario stage; every other monster moves in with its head event.
    /// </summary>
    private void CreateMonstersHeadEvents(List<HeroActor> enemies)
    {
        for (var i = 0; i < enemies.Count; i++)
        {
            var monster = enemies[i];
            if (monster.HeroData.HeroSpec.IsBoss)
            {
                UIController.PlayingUI.ShowBossLifeMeter(monster.HeroData);
                if (stage.StageSpec.Type == StageType.Scenario)
                    MainQuestDialogProcedure.ShowDialogInScenarioDungeon(MainQuestDescType.Dungeon_BossMonster, stage.StageSpec.UniqueName);
            }
            else
            {
                monster.CombatHeadEvent.MoveInToDungeon();
            }
        }
    }

    /// <summary>
    /// Hides the boss meter and then removes every remaining enemy in the level.
    /// </summary>
    private void OnBossEnemyDied()
    {
        UIController.PlayingUI.HideBossLifeMeter();
        StartCoroutine(KillAllMonstersInLevelEvenInSafeArea(stage.LevelData.EnemyActors));
    }

    /// <summary>
    /// Each living actor is marked dead, hit from the user actor's position, damaged by its full
    /// MaxHP, and followed by a one-frame yield. Dead actors are skipped without yielding. For
    /// example, four enemies with one already dead finish after three frames. Each actor needs at
    /// least one hit box.
    /// </summary>
    private IEnumerator KillAllMonstersInLevelEvenInSafeArea(List<HeroActor> actors)
    {
        for (var i = 0; i < actors.Count; i++)
        {
            var actor = actors[i];
            if (actor.AmIAlive)
            {
                actor.CheckAsDead();
                actor.actionControl.boxConnector.HitBoxes[0].PowerfulHit(
                    GameInstance.Instance.User.Actor.Position, false, true);
                HeroProcedure.DamageTo(actor.HeroData, actor.HeroData.Parameters.MaxHP());

                yield return null;
            }
        }
    }

    /// <summary>
    /// Paired with UnlockScreen around camera sequences: camera dragging and movement are blocked,
    /// and the dungeon UI and menu are hidden.
    /// </summary>
    private void LockScreen()
    {
        // 카메라 이동제어
        MainUiConnector.Instance.CameraDragHandler.IsCustomViewChanging = true;
        GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed = false;

        // UI Block
        UIController.HideUI();
        MenuPanel.alpha = 0;

        // Event, Damage Hide
        HideAllHeadEventAndDamageText();
    }

    private void UnlockScreen()
    {
        // 카메라 이동제어
        MainUiConnector.Instance.CameraDragHandler.IsCustomViewChanging = false;
        GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed = true;

        // UI Block
        UIController.ShowUI();
        MenuPanel.alpha = 1;

        // Event, DamageHide
        ShowAllHeadEventAndDamageText();
    }

    /// <summary>
    /// Hides each actor's head event and existing damage texts. The manager call also hides texts
    /// generated later for this level's screen type, so damage during a camera sequence stays
    /// hidden.
    /// </summary>
    private void HideAllHeadEventAndDamageText()
    {
        stage.LevelData.ForEachActor(actor =>
        {
            actor.CombatHeadEvent.SetVisibility(false);
            var damageTexts = actor.HeroData.DamageTexts;
            for (var i = 0; i < damageTexts.Count; i++)
            {
                DamageTextBase damageText = damageTexts[i];
                damageText.SetEnabled(false);
            }
        });

        DamageTextManager.Manager.HideNewGeneratedDamageText(ScreenTypeProcedure.GetScreenType(stage.LevelData));
    }

    /// <summary>
    /// Only living actors get their head events back, so dead actors stay hidden, while all damage
    /// texts are re-enabled.
    /// </summary>
    private void ShowAllHeadEventAndDamageText()
    {
        stage.LevelData.ForEachActor(actor =>
        {
            if (actor.AmIAlive)
                actor.CombatHeadEvent.SetVisibility(true);

            var damageTexts = actor.HeroData.DamageTexts;
            for (var i = 0; i < damageTexts.Count; i++)
            {
                damageTexts[i].SetEnabled(true);
            }
        });
        DamageTextManager.Manager.ShowNewGeneratedDamageText(ScreenTypeProcedure.GetScreenType(stage.LevelData));
    }

    /// <summary>
    /// The beginning story plays only for a DungeonRun party on an uncleared stage that has at
    /// least one script. In that case InStoryMode stays true until the player finishes and the
    /// callback runs, and the scenario dialog below is skipped. Otherwise InStoryMode is cleared
    /// before the method returns.
    /// </summary>
    private void ShowDungeonBeginningStory(PartyData partyData)
    {
        InStoryMode = true;

        // Init sets this back to true, so it reads false only once the story step of the current
        // run has been reached.
        InitToStoryBeginCheckerForTutorial = false;

        if (partyData.TargetDungeonType == PartyType.DungeonRun 
            && GameInstance.Instance.StageClearInfoManager.IsCleared(partyData.TargetStageSpec) == false)
        {
            var scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList(partyData.TargetStageSpec.UniqueName, StoryEntryPoint.Beginning);

            if (scriptList.Count > 0)
            {
                UiWinStoryPlayer.Create(scriptList, () =>
                {
                    InStoryMode = false;
                });
                return;
            }
        }

        if (stage.StageSpec.Type == StageType.Scenario)
            MainQuestDialogProcedure.ShowDialogInScenarioDungeon(MainQuestDescType.Dungeon_EnterWithFellows, stage.StageSpec.UniqueName);

        InStoryMode = false;
    }

    /// <summary>
    /// An endless loop that updates the camera every frame; it ends only when the component's
    /// coroutines are stopped or the component is disabled.
    /// </summary>
    private IEnumerator CameraPositionUpdator()
    {
        while (true)
        {
            cameraMoveControl.UpdateCameraPosition(stage);
            yield return null;
        }
    }

    /// <summary>
    /// This is the main creation flow. Stale actors are removed before new ones are generated, and
    /// the wave preload list is prepared before the heroes are created and awaited after them.
    /// Heroes are placed, the entry camera and story run in the scenario view, the first wave is
    /// spawned, and then battle begins.
    /// </summary>
    public IEnumerator CreateDungeonAndAssignHeroes(PartyData partyData, bool isInvokedFromTutorial = false)
    {
        Init();

        ResetDeathFlag(false);

        yield return StartCoroutine(BuildStageForParty(partyData));

        ShowDungeonWallBG();
        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);

        yield return StartCoroutine(HeroProcedure.RemoveHeroActorsOfParty(partyData.HeroInstanceIdList.ToArray()));

        // 기존에 액터가 남아있다면 삭제
        var heroIdList = partyData.HeroInstanceIdList.ToArray();
        var heroDataList = HeroProcedure.GenHeroActorsOfParty(heroIdList);

        // WaveSpec 데이터
        waveList = GameInstance.Instance.WaveSpec.GetWaveData(stage.StageSpec.WaveGroupName);
        // WaveControl needs the built stage and the wave list, so it is created only after
        // BuildStageForParty has finished.
        waveControl = new WaveControl(this, waveList, stage);

        //---- 몬스터 액터 생성 준비-------------------------------------
        // 몬스터 액터가 처음 생성될 때 생기는 버벅임이 있어 아래 코드로 몬스터 액터를 미리 만듬
        var waveLoadingList = waveControl.PrepareWaveThatShouldBePreloaded();
        //---------------------------------------------------------------

        var heroActorList = new List<HeroActor>();
        yield return StartCoroutine(HeroProcedure.WaitCreatingHeroActorsOfParty(heroDataList, heroActorList));

        // Places the new hero actors at the level's player spawn connectors as player-side actors.
        HeroProcedure.AssignActorsTo(stage.LevelData, heroActorList, ActorFoeType.Player, LevelActorConnectorType.SpawnPc);

        // 요상한 코드 : 10.07
        // 어떻게 하더라도 Collider 처리가 불가능하여 강제로 처리합니다.
        stage.LevelData.LvRendering.collisionManager = stage.LevelData.LvRendering.gameObject.AddComponent<LevelActorCollisionManager>();
        stage.LevelData.LvRendering.collisionManager.levelActor = stage.LevelData.LvRendering;

        for (var i = 0; i < heroActorList.Count; i++)
        {
            var heroActor = heroActorList[i];
            // Heroes start in battle stand with their active skill usable.
            heroActor.ChangeState(HeroActorStateType.BStand);
            heroActor.Status.SetIsActiveSkillUsable(true);
        }

        // Waits for the wave monster preloading before any camera or UI work.
        yield return StartCoroutine(waveControl.WaitForWaveMonsterPreloading(waveLoadingList));

        // Started without being awaited; it keeps running until DestroyAllActiveDungeonLevels
        // stops it.
        StartCoroutine(CameraPositionUpdator());

        OnStageInit();
        UIController.InitUI(stage, true);
        // The first number is the monster count of wave 0 and the second is the stage's maximum
        // monster count.
        UIController.PlayingUI.SetWaveMonsterCount(
            WaveMonsterCountProcedure.GetMonsterCountInWave(waveList[0]),
            WaveMonsterCountProcedure.GetMaxMonsterCount(stage));

        // The entry camera, foreground wall, sound adjustment and story run only in the scenario
        // dungeon view. In any other view, IsStageReady stays false here and the flow goes
        // straight to spawning.
        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            LockScreen();
            IsStageReady = true;

            // Waits one frame after locking the screen, before showing the foreground wall.
            yield return null;

            ShowDungeonWallFG();

            yield return StartCoroutine(cameraMoveControl.PlayDungeonEnterCamera());

            HideDungeonWallFG();

            GameInstance.Instance.GlobalObjects.SoundControl.dungeonLevelManager.AdjustSoundsExplicitly();

            ShowDungeonBeginningStory(partyData);

            // 던전의 최초 스토리가 나오는 동안은 침묵함.
            while (InStoryMode) yield return null;
        }

        // 웨이브 몹 스폰시키기
        var monsters = waveControl.MonsterActorLoadControl.GetWaveMonsterList(waveList[0]);

        // Uses the first wave's preloaded monsters and waits until they are positioned and their
        // spawn effects are set.
        yield return StartCoroutine(stage.PositioningAndSetEffectOnMonster(monsters));

        // The wave begins before the engage banner. The screen is unlocked only after the banner
        // finishes, and UnlockScreen runs in both branches.
        waveControl.BeginWave();
        CreateHeroesHeadEvents();
        yield return StartCoroutine(UIController.PlayingUI.ShowAndHideEngage());

        UnlockScreen();

        // Whether a boss is present is taken from the first wave only.
        BattleStart(monsters, WaveMonsterCountProcedure.HasBoss(waveList[0]), isInvokedFromTutorial);
    }

    /// <summary>
    /// Intro part A builds everything up to monster preloading, but unlike the main flow it removes
    /// the actors before building the stage. It then reports completion to the tutorial manager
    /// without touching the UI, the camera or spawning.
    /// </summary>
    public IEnumerator CreateDungeonAndAssignHeroesForIntroBattleOnly_A(PartyData partyData)
    {
        Init();

        ResetDeathFlag(false);

        yield return StartCoroutine(HeroProcedure.RemoveHeroActorsOfParty(partyData.HeroInstanceIdList.ToArray()));
        // Part A advances the loading screen five times in total as its steps finish.
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue();
        yield return StartCoroutine(BuildStageForParty(partyData));

        ShowDungeonWallBG();
        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);


        // 기존에 액터가 남아있다면 삭제
        var heroIdList = partyData.HeroInstanceIdList.ToArray();
        var heroDataList = HeroProcedure.GenHeroActorsOfParty(heroIdList);

        // WaveSpec 데이터
        waveList = GameInstance.Instance.WaveSpec.GetWaveData(stage.StageSpec.WaveGroupName);
        waveControl = new WaveControl(this, waveList, stage);

        //---- 몬스터 액터 생성 준비-------------------------------------
        // 몬스터 액터가 처음 생성될 때 생기는 버벅임이 있어 아래 코드로 몬스터 액터를 미리 만듬
        var waveLoadingList = waveControl.PrepareWaveThatShouldBePreloaded();
        //---------------------------------------------------------------

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue();
        var heroActorList = new List<HeroActor>();
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue();
        yield return StartCoroutine(HeroProcedure.WaitCreatingHeroActorsOfParty(heroDataList, heroActorList));

        HeroProcedure.AssignActorsTo(stage.LevelData, heroActorList, ActorFoeType.Player, LevelActorConnectorType.SpawnPc);

        // 요상한 코드 : 10.07
        // 어떻게 하더라도 Collider 처리가 불가능하여 강제로 처리합니다.
        stage.LevelData.LvRendering.collisionManager = stage.LevelData.LvRendering.gameObject.AddComponent<LevelActorCollisionManager>();
        stage.LevelData.LvRendering.collisionManager.levelActor = stage.LevelData.LvRendering;

        for (var i = 0; i < heroActorList.Count; i++)
        {
            var heroActor = heroActorList[i];
            heroActor.ChangeState(HeroActorStateType.BStand);
            heroActor.Status.SetIsActiveSkillUsable(true);
        }
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue();
        yield return StartCoroutine(waveControl.WaitForWaveMonsterPreloading(waveLoadingList));

        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue();

        GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted();
    }

    /// <summary>
    /// Intro part B continues from part A on the same component and relies on the stage, waveList
    /// and waveControl that part A set; it does not call Init. Unlike the main flow, it unlocks the
    /// screen before the story and fills result instead of calling BattleStart.
    /// </summary>
    public IEnumerator CreateDungeonAndAssignHeroesForIntroBattleOnly_B(PartyData partyData, IntroBattleData result)
    {
        StartCoroutine(CameraPositionUpdator());

        OnStageInit();
        UIController.InitUI(stage, true);
        UIController.PlayingUI.SetWaveMonsterCount(
            WaveMonsterCountProcedure.GetMonsterCountInWave(waveList[0]),
            WaveMonsterCountProcedure.GetMaxMonsterCount(stage));

        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            LockScreen();
            IsStageReady = true;

            yield return null;

            ShowDungeonWallFG();

            yield return StartCoroutine(cameraMoveControl.PlayDungeonEnterCamera());

            HideDungeonWallFG();

            UnlockScreen();
            GameInstance.Instance.GlobalObjects.SoundControl.dungeonLevelManager.AdjustSoundsExplicitly();

            ShowDungeonBeginningStory(partyData);

            // 던전의 최초 스토리가 나오는 동안은 침묵함.
            while (InStoryMode) yield return null;
        }

        // 웨이브 몹 스폰시키기
        var monsters = waveControl.MonsterActorLoadControl.GetWaveMonsterList(waveList[0]);
        // A new list holding the same actors, so the caller gets its own list of the spawned
        // monsters.
        result.spawnedMonsters = new List<HeroActor>();
        result.spawnedMonsters.AddRange(monsters);
        result.hasBoss = WaveMonsterCountProcedure.HasBoss(waveList[0]);

        yield return StartCoroutine(stage.PositioningAndSetEffectOnMonster(monsters));


        waveControl.BeginWave();
        CreateHeroesHeadEvents();
        yield return StartCoroutine(UIController.PlayingUI.ShowAndHideEngage());


        GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted();
    }

    /// <summary>
    /// Carries results out of intro part B, because an iterator method cannot have out parameters.
    /// </summary>
    public class IntroBattleData
    {
        public List<HeroActor> spawnedMonsters;
        public bool hasBoss;
    }

    public bool InitToStoryBeginCheckerForTutorial { get; private set; }

    /// <summary>
    /// When called from the tutorial while the current tutorial is "Tutorial3", the
    /// "Tutorial_Scenario_19" script plays first. Its callback calls BattleStart again with
    /// isInvokedFromTutorial at its default of false, so the second call takes the
    /// BattleStartInternal branch.
    /// </summary>
    public void BattleStart(List<HeroActor> waveMonsters, bool hasBoss, bool isInvokedFromTutorial = false)
    {
        if (isInvokedFromTutorial &&
            GameInstance.Instance.TutorialManager.CurrentTutorialName == "Tutorial3")
        {
            var scriptList = GameInstance.Instance.StoryScriptManager.GetScriptList("Tutorial_Scenario_19", StoryEntryPoint.Beginning);

            var winPlayer = UiWinStoryPlayer.Create(scriptList, () =>
            {
                BattleStart(waveMonsters, hasBoss);
            });
        }
        else
        {
            BattleStartInternal(waveMonsters, hasBoss);
        }
    }

    /// <summary>
    /// Adds the monster head events, queues the battle-start event and, when the wave has a boss,
    /// marks finalBossAppeared for OnWaveCleared.
    /// </summary>
    private void BattleStartInternal(List<HeroActor> waveMonsters, bool hasBoss)
    {
        CreateMonstersHeadEvents(waveMonsters);

        GameInstance.Instance.BattleEventManager.Add(new EventDungeonStartBattle(stage, waveMonsters));

        if (hasBoss)
        {
            finalBossAppeared = true;
        }
    }

    /// <summary>
    /// Reset in Init and set by BattleStartInternal for a boss wave; it decides which branch
    /// OnWaveCleared takes.
    /// </summary>
    private bool finalBossAppeared;

    /// <summary>
    /// Once a boss wave has started, clearing a wave runs the ending on GameInstance's coroutine
    /// runner, so StopAllCoroutines on this component does not cut it short. Otherwise a
    /// wait-battle event is queued.
    /// </summary>
    public void OnWaveCleared(HeroData lastEnemy)
    {
        if (finalBossAppeared)
        {
            GameInstance.Instance.StartCoroutine(WaitRealEndingAndClear(lastEnemy));
            UIController.PlayingUI.ExitButtonControl.Hide();
        }
        else
            GameInstance.Instance.BattleEventManager.Add(EventDungeonWaitBattle.Create(stage));
    }

    /// <summary>
    /// Polls each friend in turn every 0.1 seconds until none is using an active skill, then waits
    /// for the active-skill camera. WaitForSeconds uses scaled time, so the interval stretches
    /// while the time scale is below 1.
    /// </summary>
    private IEnumerator WaitUsingActiveSkill()
    {
        var stageLevel = stage.LevelData;

        for (var i = 0; i < stageLevel.FriendActors.Count; i++)
        {
            var hero = stageLevel.FriendActors[i];

            while (hero.Status.IsUsingActiveSkill)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        while (cameraMoveControl.IsPlayingActiveSkillCamera)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Clears the HP gauge only for heroes that are still alive.
    /// </summary>
    private void TurnOffHPGaugeOfHeroes()
    {
        var friends = stage.LevelData.FriendActors;
        for (int index = 0; index < friends.Count; index++)
        {
            var hero = friends[index];

            if (hero.AmIAlive)
                hero.CombatHeadEvent.HPGaugeManager.Clear();
        }
    }

    /// <summary>
    /// Marks the boss defeated, blocks skills and waits for active skills to end. It then waits for
    /// the last enemy's actor to be killed or gone, checking every 0.2 seconds; a null lastEnemy
    /// skips that wait. After that it poses the heroes and plays the clear sequence.
    /// </summary>
    private IEnumerator WaitRealEndingAndClear(HeroData lastEnemy)
    {
        IsBossDefeated = true;

        TurnOffHPGaugeOfHeroes();

        UIController.PlayingUI.BattleUIController.DisableSkillButtons();

        yield return GameInstance.Instance.StartCoroutine(WaitUsingActiveSkill());

        if (lastEnemy != null)
        {
            while (lastEnemy.Actor != null)
            {
                if (!lastEnemy.Actor.isKilled)
                    yield return new WaitForSeconds(0.2f);
                else
                    break;
            }
        }

        UIController.PlayingUI.CloseWaveGauge();

        var stageLevel = stage.LevelData;
        var stageLevelActor = stageLevel.LvRendering;
        var boxConnector = stageLevelActor.BoxConnector;
        var heroes = stageLevel.FriendActors;
        // Victory positions are used only if they exist and cover every hero. For example, 4
        // heroes with 3 victory positions fall back to PcPositions, which must then have at least
        // 4 entries.
        var heroVictoryPositions = (boxConnector.VictoryPcPositions != null && boxConnector.VictoryPcPositions.Count >= heroes.Count)
                                        ? boxConnector.VictoryPcPositions
                                        : boxConnector.PcPositions;

        for (var i = 0; i < heroes.Count; i++)
        {
            var hero = heroes[i];
            var heroPosTransform = heroVictoryPositions[i].transform;

            hero.buffControl.ClearAll();

            // A killed hero's relic is moved to the hero's slot and plays its battle cry
            // animation; a living hero stops its tactics and movement and plays the battle cry
            // state.
            if (hero.isKilled)
            {
                var relic = hero.HeroData.Relic;
                relic.moveControl.Stop();
                var relicTr = relic.transform;
                relicTr.position = heroPosTransform.position;
                relicTr.eulerAngles = heroPosTransform.eulerAngles;
                relic.ChangeState(PropAnimationType.BATTLECRY_01);
            }
            else
            {
                hero.Tactics.StopTactics();
                hero.moveControl.Stop();
                var tr = hero.transform;
                tr.position = heroPosTransform.position;
                tr.eulerAngles = heroPosTransform.eulerAngles;
                hero.ChangeState(HeroActorStateType.BattleCry);
            }

        }

        // The scenario view gets the locked clear camera with the foreground wall. Other views
        // create, activate and open the treasure box and play the clear camera without locking the
        // screen.
        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            LockScreen();
            ShowDungeonWallFG();
            yield return GameInstance.Instance.StartCoroutine(cameraMoveControl.PlayDungeonClearCamera());
            HideDungeonWallFG();
            UnlockScreen();
        }
        else
        {
            ShowTreasureBox();
            var treasureBox = stage.LevelData.RewardProp;
            if (treasureBox != null)
            {
                treasureBox.gameObject.SetActive(true);
            }
            OpenTreasureBox();
            yield return GameInstance.Instance.StartCoroutine(cameraMoveControl.PlayDungeonClearCamera());


        }

        OnStageCleared();
    }

    /// <summary>
    /// Creates the "Treasurebox_02" prop at the level's TreasureBoxPosition and stores it as the
    /// level's RewardProp. If that spec is not found, nothing is created and RewardProp is left as
    /// it was.
    /// </summary>
    public void ShowTreasureBox()
    {
        var stageLevel = stage.LevelData;
        var stageLevelActor = stageLevel.LvRendering;
        var boxConnector = stageLevelActor.BoxConnector;
        Vector3 position, rotation;
        var treasureBoxPosition = boxConnector.TreasureBoxPosition.transform;
        position = treasureBoxPosition.position;
        rotation = treasureBoxPosition.eulerAngles;

        var propSpec = GameInstance.Instance.PropActorSpec.FindByName("Treasurebox_02");
        if (propSpec != null)
        {
            var rewardProp = GameInstance.Instance.ActorController.CreateProp(propSpec.UniqueName);
            rewardProp.PropActorSpec = propSpec;
            rewardProp.Init(stageLevelActor.gameObject, position, rotation, stageLevel);
            stageLevel.RewardProp = rewardProp;
        }
    }

    /// <summary>
    /// Does nothing when no reward prop has been stored.
    /// </summary>
    public void OpenTreasureBox()
    {
        var treasureBox = stage.LevelData.RewardProp;
        if (treasureBox != null)
        {
            treasureBox.actionControl.EndBegin();
            treasureBox.ShowMainEffect();
        }
    }

    /// <summary>
    /// Runs only in the scenario dungeon view and ends at once otherwise. It inserts a time scale
    /// entry at the front for the length of the camera sequence and removes it with RemoveFirst
    /// afterwards.
    /// </summary>
    public IEnumerator ShowActiveSkillCamera(HeroActor skillUser)
    {
        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            LockScreen();

            GameInstance.Instance.TimeScaler.InsertExclusiveAtFirst(0.16666667f, float.PositiveInfinity);

            yield return StartCoroutine(cameraMoveControl.PlayDungeonUseActiveSkillCamera(skillUser));

            GameInstance.Instance.TimeScaler.RemoveFirst();

            UnlockScreen();
        }
    }

    /// <summary>
    /// Returns false when no stage exists; otherwise it reports whether the level's section is in
    /// battle.
    /// </summary>
    public bool IsCurrentStageSetReadyForTutorial()
    {
        if (stage == null)
        {
            return false;
        }

        return stage.LevelData.Status.IsSectionInBattle;
    }
}

/// <summary>
/// Maps the game state to one of the five dungeon controllers held by GameInstance.
/// </summary>
public static class ModuleDungeonControllerProcedure
{
    /// <summary>
    /// Checks the controllers in a fixed order (Arena, Weekly, Guerrilla, Scenario, Advent) and
    /// returns the first one whose UI is playing a stage of its own type. It returns null if none
    /// matches.
    /// </summary>
    public static Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController DungeonControllerByPlayingStatus()
    {
        if (GameInstance.Instance.ArenaBattleDungeonController.UIController.IsPlaying &&
            GameInstance.Instance.ArenaBattleDungeonController.UIController.PlayingUI.CurrentStage.StageSpec.Type == StageType.ArenaBattle)
        {
            return GameInstance.Instance.ArenaBattleDungeonController;
        }
        if (GameInstance.Instance.WeeklyDungeonController.UIController.IsPlaying &&
            GameInstance.Instance.WeeklyDungeonController.UIController.PlayingUI.CurrentStage.StageSpec.Type == StageType.WeeklyDungeon)
        {
            return GameInstance.Instance.WeeklyDungeonController;
        }
        if (GameInstance.Instance.GuerrillaDungeonController.UIController.IsPlaying &&
            GameInstance.Instance.GuerrillaDungeonController.UIController.PlayingUI.CurrentStage.StageSpec.Type == StageType.GuerrillaDungeon)
        {
            return GameInstance.Instance.GuerrillaDungeonController;
        }
        if (GameInstance.Instance.ScenarioDungeonController.UIController.IsPlaying &&
            GameInstance.Instance.ScenarioDungeonController.UIController.PlayingUI.CurrentStage.StageSpec.Type == StageType.Scenario)
        {
            return GameInstance.Instance.ScenarioDungeonController;
        }
        if (GameInstance.Instance.AdventDungeonController.UIController.IsPlaying &&
            GameInstance.Instance.AdventDungeonController.UIController.PlayingUI.CurrentStage.StageSpec.Type == StageType.Expedition)
        {
            return GameInstance.Instance.AdventDungeonController;
        }
        return null;
    }

    /// <summary>
    /// A stage type without a controller, including any value not listed, throws an Exception that
    /// names the type.
    /// </summary>
    public static Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController DungeonControllerByStageType(StageType type)
    {
        switch (type)
        {
            case StageType.Scenario:
                return GameInstance.Instance.ScenarioDungeonController;
            case StageType.WeeklyDungeon:
                return GameInstance.Instance.WeeklyDungeonController;
            case StageType.GuerrillaDungeon:
                return GameInstance.Instance.GuerrillaDungeonController;
            case StageType.ArenaBattle:
                return GameInstance.Instance.ArenaBattleDungeonController;
            case StageType.Expedition:
                return GameInstance.Instance.AdventDungeonController;
            default:
                throw new Exception("No dungeon controller for the stage type : " + type);
        }
    }
}
