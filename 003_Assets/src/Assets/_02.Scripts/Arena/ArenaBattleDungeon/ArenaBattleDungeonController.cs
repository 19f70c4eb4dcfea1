/*
 * Runs one arena PvP battle inside the scenario dungeon view. CreateDungeonAndAssignHeroes builds
 * a temporary stage, spawns the opponent's formation and the player's party, buffs them and plays
 * the intro. BattleStart then arms a 300-second timer that Update counts down. While the battle is
 * running, the static BattleProcedure.Damage and AccumManaProcedure.ManaAccumulating events feed
 * OnAnalysis, which keeps per-hero damage totals and the two team HP bars, and OnManaAccumulating,
 * which fills enemy mana gauges so ArenaSkillExecutor can cast enemy skills. Level events lead to
 * victory (OnAllEnemyDied) or defeat (OnAllPartyMemberDied), and CloseBattle reports the result,
 * shows the ranked result popup and triggers the level's cleared handling, which unhooks events
 * and tears everything down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets._02.Scripts.Arena;
using Assets._02.Scripts.System.Dungeon.ModuleDungeonControl;
using Holoville.HOTween;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ArenaBattleDungeonController : MonoBehaviour, IDungeonController
{
    /// <summary>
    /// Awake creates exactly this many ManaGauge components. Enemies are paired with gauges by list
    /// index, so an enemy formation must hold at most this many heroes.
    /// </summary>
    private const int MaxEnemyCount = 5;

    /// <summary>
    /// Created in BuildStageForParty and set to null in DestroyAllActiveDungeonLevels. Most helpers
    /// below dereference it without a check, so they are only usable between those two calls.
    /// </summary>
    private StageData stage;

    /// <summary>
    /// Filled during CreateDungeonAndAssignHeroes. OnAnalysis reads both lists for the HP bars, and
    /// OnTimeOver reads the player list.
    /// </summary>
    private List<HeroActor> PlayerHeroList;
    private List<HeroActor> EnemiesList;

    public ModuleDungeonUIController UIController;
    protected ModuleDungeonCameraMoveControl cameraMoveControl;

    ModuleDungeonUIController IDungeonController.GetUIController()
    {
        return UIController;
    }

    MonoBehaviour IDungeonController.GetMonoBehaviour()
    {
        return this;
    }

    protected bool IsStageCleared { get; set; }

    protected bool AllPartyDied { get; set; }

    public bool IsStageReady { get; private set; }

    public bool SuddenDeathBegin { get; private set; }

    /// <summary>
    /// Kept from CreateDungeonAndAssignHeroes for the result popup in CloseBattle and for restoring
    /// the party in OnDungeonCleared.
    /// </summary>
    private ArenaPlayerInfo playerInfo;
    private ArenaPlayerInfo enemyInfo;

    /// <summary>
    /// Map each attacker's InstanceID to the total absolute damage it dealt this battle. Both maps
    /// are cleared just before the damage handler is subscribed, and are passed to the result
    /// popup.
    /// </summary>
    private Dictionary<long, int> enemyAnalysisMap = new Dictionary<long, int>();
    private Dictionary<long, int> playerAnalysisMap = new Dictionary<long, int>();

    /// <summary>
    /// One gauge per enemy slot, reused across battles and re-initialised for each spawned enemy.
    /// Only enemy mana is tracked here.
    /// </summary>
    private List<ManaGauge> enemyManaGauges;
    private ArenaSkillExecutor enemySkillExecuter;

    /// <summary>
    /// True from the end of BattleStart until a win, a loss or a return to the inn. It gates the
    /// countdown in Update.
    /// </summary>
    private bool isPlaying;

    /// <summary>
    /// Team HP sums taken right after buffs and the full heal in setup. They serve as the 100% mark
    /// for the HP bars in OnAnalysis.
    /// </summary>
    private int playerMaxHP;
    private int enemyMaxHP;

    public UIPanel MenuPanel;

    public void OnStageInit()
    {
        MainViewTargetGroupController.Instance.ScenarioDungeonView.HideWorldMap();
    }

    /// <summary>
    /// Routes mana to the enemy side only. When a player hero hits an enemy, the enemy defender
    /// gains defenderValue. When an enemy attacks, the enemy attacker gains attackerValue. After
    /// each gain, the executor may cast that enemy's skill. Hits with no defender, or made by
    /// GameInstance.Instance.User, add nothing.
    /// </summary>
    private void OnManaAccumulating(HeroData attacker, HeroData defender, float attackerValue, float defenderValue)
    {
        if (defender == null)
        {
            return;
        }

        if (attacker == GameInstance.Instance.User)
        {
            return;
        }

        // Any attacker that is not of the Player type is treated as an enemy. If no gauge targets
        // that hero, the early return skips it.
        if (attacker.FoeType == ActorFoeType.Player)
        {
            var defenderManaGauge = enemyManaGauges.FirstOrDefault(x => x.TargetHero == defender);
            if (defenderManaGauge == null)
            {
                return;
            }

            defenderManaGauge.AccumMana(defenderValue);
            enemySkillExecuter.TryExecuteSkill(defender);
        }
        else
        {
            var attackerManaGauge = enemyManaGauges.FirstOrDefault(x => x.TargetHero == attacker);
            if (attackerManaGauge == null)
            {
                return;
            }

            attackerManaGauge.AccumMana(attackerValue);
            enemySkillExecuter.TryExecuteSkill(attacker);
        }
    }

    /// <summary>
    /// Shows the victory UI at most once per battle, and never after WaitDead has recorded a
    /// defeat. Whichever of the two end coroutines sets its flag first decides the outcome.
    /// </summary>
    public void OnStageCleared()
    {
        if (IsStageCleared)
        {
            return;
        }
        if (!AllPartyDied)
        {
            IsStageCleared = true;
            UIController.PlayingUI.ShowVictoryUI();
        }
    }

    /// <summary>
    /// Adds the absolute damage to the attacker's total. For example, hits of -120 and 80 by hero
    /// 42 leave 200 under key 42. It then recomputes both teams' current HP sums and sets each bar
    /// to current over max: 3000 of a 5000 max gives a fill of 0.6. Attackers of other foe types
    /// change no total but still refresh the bars.
    /// </summary>
    public void OnAnalysis(HeroData attacker, HeroData defender, int damage)
    {
        if (attacker.FoeType == ActorFoeType.Player)
        {
            // Seeds a zero entry so the += below has a value to add to.
            if (!playerAnalysisMap.Keys.Any(r => r == attacker.InstanceID))
            {
                playerAnalysisMap[attacker.InstanceID] = 0;
            }

            playerAnalysisMap[attacker.InstanceID] += Math.Abs(damage);
        }
        else if(attacker.FoeType == ActorFoeType.Monster)
        {
            if (!enemyAnalysisMap.Keys.Any(r => r == attacker.InstanceID))
            {
                enemyAnalysisMap[attacker.InstanceID] = 0;
            }

            enemyAnalysisMap[attacker.InstanceID] += Math.Abs(damage);
        }

        List<HeroData> playerHeroes = PlayerHeroList.Select(r=>r.HeroData).ToList();
        List<HeroData> enemyHeroes = EnemiesList.Select(r => r.HeroData).ToList();

        int playerCurrentHP = ArenaProcedure.GetCurrentHPSum(playerHeroes.ToArray());
        int enemyCurrentHP = ArenaProcedure.GetCurrentHPSum(enemyHeroes.ToArray());

        var playingUI = UIController.PlayingUI as ArenaBattleDungeonPlayingUI;

        playingUI.PlayerHPGaugeSprite.fillAmount = (float)playerCurrentHP / playerMaxHP;
        playingUI.EnemyHPGaugeSprite.fillAmount = (float)enemyCurrentHP / enemyMaxHP;
    }

    /// <summary>
    /// Victory path. It stops the timer and hides the top bar, timer and exit button at once. The
    /// coroutine then waits for the last enemy's death animation, poses the heroes and plays the
    /// clear camera before OnStageCleared shows the victory UI.
    /// </summary>
    public void OnAllEnemyDied(LevelData lvData, HeroData lastEnemy)
    {
        GameInstance.Instance.GlobalEffectSoundManager.PlayDungeonVictorySound();
        StartCoroutine(WaitRealEndingAndClear(lastEnemy));

        var ui = UIController.PlayingUI as ArenaBattleDungeonPlayingUI;
        ui.ArenaTopBarObject.SetActive(false);
        ui.TimerLabel.gameObject.SetActive(false);
        isPlaying = false;
        ui.ExitButtonControl.Hide();
    }

    public ScreenType ScreenType
    {
        get { return ScreenType.ScenarioDungeon; }
    }

    public void OnPartyMemberDied(LevelData lvData, HeroData hero)
    {
    }

    /// <summary>
    /// Defeat path. WaitDead waits until the given hero is actually killed before it shows the fail
    /// UI. Meanwhile every living enemy stops its tactics and movement and switches to the
    /// BattleCry state.
    /// </summary>
    public void OnAllPartyMemberDied(LevelData lvData, HeroData hero)
    {
        StartCoroutine(WaitDead(lvData, hero));

        var ui = UIController.PlayingUI as ArenaBattleDungeonPlayingUI;
        ui.ArenaTopBarObject.SetActive(false);
        ui.TimerLabel.gameObject.SetActive(false);
        isPlaying = false;
        ui.ExitButtonControl.Hide();

        // Reads the enemies from the stage's own level data rather than from the lvData argument.
        LevelData lvDatae = stage.LevelData;
        var heroes = lvDatae.EnemyActors;
        for (int i = 0; i < heroes.Count; ++i)
        {
            var hero2 = heroes[i];
            if (hero2.AmIAlive)
            {
                hero2.Tactics.StopTactics();
                hero2.moveControl.Stop();
                hero2.ChangeState(HeroActorStateType.BattleCry);
            }
        }
    }

    /// <summary>
    /// Clears isPlaying before closing, so the Update countdown cannot call OnTimeOver while the
    /// close is in progress.
    /// </summary>
    public void SendReturnToInnInfo()
    {
        isPlaying = false;
        CloseBattle();
    }

    /// <summary>
    /// The two branches differ only in the network service (HonorArena or Arena). Each runs
    /// EndBattle, then fetches the new status, then loads the leaderboard from Rank-1 to Rank+1,
    /// then shows the popup. The code after the branches runs immediately and does not wait for
    /// those callbacks.
    /// </summary>
    public void CloseBattle()
    {
        if (isHonorArena)
        {
            ArenaProcedure.EndBattle(IsStageCleared, isHonorArena, () =>
            {
                GameInstance.Instance.Network.HonorArena.Status(newStatus =>
                {
                    GameInstance.Instance.Network.HonorArena.SelectLeaderboard(newStatus.Rank - 1, newStatus.Rank + 1, rivals =>
                    {
                        ArenaRankerShortProfile previousRank = null;
                        ArenaRankerShortProfile nextRank = null;

                        // Drops the player's own entry and sorts the rest by ascending Rank. A
                        // smaller number is the higher placement, so the first entry is the rival
                        // above the player.
                        var orderByRank = rivals.Where(r => r.UserID != GameInstance.Instance.PlayerData.AccountData.UserID).OrderBy(r => r.Rank);

                        // When rivals exist on both sides, the first becomes nextRank and the last
                        // becomes previousRank. Their Rank fields are overwritten to sit right
                        // next to the player. For a new rank of 10 with rivals at 9 and 11,
                        // nextRank shows 9 and previousRank shows 11.
                        if (orderByRank.Count() > 1) //상위,하위 모두 존재
                        {
                            previousRank = orderByRank.Last();
                            previousRank.Rank = newStatus.Rank + 1;
                            nextRank = orderByRank.First();
                            nextRank.Rank = newStatus.Rank - 1;
                        }
                        else if (orderByRank.Count() == 1) //둘중 하나만 존재
                        {
                            var item = orderByRank.First();
                            // A single rival with a smaller Rank number is shown only as the one
                            // above (nextRank). Otherwise it is shown only as the one below
                            // (previousRank).
                            if (item.Rank < newStatus.Rank) //현 유저 기준 상위 랭커만 존재
                            {
                                previousRank = null;
                                nextRank = orderByRank.First();
                                nextRank.Rank = newStatus.Rank - 1;
                            }
                            else //현 유저 기준 하위 랭커만 존재
                            {
                                nextRank = null;
                                previousRank = orderByRank.First();
                                previousRank.Rank = newStatus.Rank + 1;
                            }
                        }

                        // A new rank of 0 always suppresses the rival below, whatever the
                        // leaderboard returned.
                        if (newStatus.Rank == 0)
                        {
                            previousRank = null;
                        }

                        ArenaProcedure.ShowResultPopup(IsStageCleared, playerInfo, enemyInfo, playerAnalysisMap, enemyAnalysisMap, newStatus, previousRank, nextRank, isHonorArena);
                    });
                });
            });
        }
        else
        {
            ArenaProcedure.EndBattle(IsStageCleared, isHonorArena, () =>
            {
                GameInstance.Instance.Network.Arena.Status(newStatus =>
                {
                    GameInstance.Instance.Network.Arena.SelectLeaderboard(newStatus.Rank - 1, newStatus.Rank + 1, rivals =>
                    {
                        ArenaRankerShortProfile previousRank = null;
                        ArenaRankerShortProfile nextRank = null;

                        // Same neighbour selection as the honor branch, against the regular arena
                        // leaderboard.
                        var orderByRank = rivals.Where(r => r.UserID != GameInstance.Instance.PlayerData.AccountData.UserID).OrderBy(r => r.Rank);

                        if (orderByRank.Count() > 1) //상위,하위 모두 존재
                        {
                            previousRank = orderByRank.Last();
                            previousRank.Rank = newStatus.Rank + 1;
                            nextRank = orderByRank.First();
                            nextRank.Rank = newStatus.Rank - 1;
                        }
                        else if (orderByRank.Count() == 1) //둘중 하나만 존재
                        {
                            var item = orderByRank.First();
                            if (item.Rank < newStatus.Rank) //현 유저 기준 상위 랭커만 존재
                            {
                                previousRank = null;
                                nextRank = orderByRank.First();
                                nextRank.Rank = newStatus.Rank - 1;
                            }
                            else //현 유저 기준 하위 랭커만 존재
                            {
                                nextRank = null;
                                previousRank = orderByRank.First();
                                previousRank.Rank = newStatus.Rank + 1;
                            }
                        }

                        if (newStatus.Rank == 0)
                        {
                            previousRank = null;
                        }

                        ArenaProcedure.ShowResultPopup(IsStageCleared, playerInfo, enemyInfo, playerAnalysisMap, enemyAnalysisMap, newStatus, previousRank, nextRank, isHonorArena);
                    });
                });
            });
        }

        // Commission and quest progress are credited here, before the popup chain above completes.
        // The level's cleared call and the bottom menu follow right after.
        PubRequestProcedure.UpdateCommissionProgress(stage.StageSpec);
        MainQuestProcedure.UpdateQuestProgress(stage.StageSpec);

        UIController.PlayingUI.CurrentStage.LevelData.OnDungeonCleared();

        DungeonBottomMenu dungeonBottomMenu = GameInstance.Instance.GlobalObjects.DungeonBottomMenu;
        dungeonBottomMenu.ShowBottomMenu();
    }

    public void OpenRewardPopUp() { }

    /// <summary>
    /// Runs once per component. The camera controller and the five ManaGauge components added here
    /// live for the whole life of this GameObject.
    /// </summary>
    private void Awake()
    {
        cameraMoveControl = new ModuleDungeonCameraMoveControl();

        enemyManaGauges = new List<ManaGauge>();

        for (int i = 0; i < MaxEnemyCount; ++i)
        {
            var gauge = gameObject.AddComponent<ManaGauge>();
            enemyManaGauges.Add(gauge);
        }
    }

    /// <summary>
    /// Set in BattleStart: 300 seconds in total, with sudden death starting once fewer than 60
    /// seconds remain.
    /// </summary>
    float battleSuddendDeathDurationInSec;
    float battleRemainTime;

    /// <summary>
    /// The label is reset to "0" every frame and overwritten while the battle is running.
    /// Convert.ToInt32 rounds to nearest, to even on ties, so 12.6 shows 13 and 12.5 shows 12.
    /// Sudden death begins once per battle. After about 240 seconds the remaining time drops below
    /// 60 and the flag flips. Once the time reaches zero, OnTimeOver is called every frame until
    /// isPlaying is cleared.
    /// </summary>
    private void Update()
    {
        var ui = UIController.PlayingUI as ArenaBattleDungeonPlayingUI;
        if (ui != null)
        {
            ui.TimerLabel.text = "0";
            if (isPlaying)
            {
                battleRemainTime -= Time.deltaTime;
                if (!SuddenDeathBegin && battleRemainTime < battleSuddendDeathDurationInSec)
                {
                    SuddenDeathBegin = true;
                    ui.SuddenDeathUIControl.Begin();
                }

                if (battleRemainTime > 0)
                {
                    ui.TimerLabel.text = Convert.ToInt32(battleRemainTime).ToString();
                }
                else
                {
                    OnTimeOver();
                }
            }
        }
    }

    /// <summary>
    /// Counts a time-out as a player loss. Each player hero still in battle is marked dead, knocked
    /// back from the User actor's position through its first hit box, and dealt damage equal to its
    /// max HP. Enemy heroes are left untouched.
    /// </summary>
    private void OnTimeOver()
    {
        List<HeroData> heroDataList = PlayerHeroList.Select(r => r.HeroData).ToList();

        for (int i = 0; i < heroDataList.Count; i++)
        {
            var hero = heroDataList[i].Actor;

            if (hero.Status.IsInBattle)
            {
                hero.CheckAsDead();
                hero.actionControl.boxConnector.HitBoxes[0].PowerfulHit(GameInstance.Instance.User.Actor.Position, false, true);

                HeroProcedure.DamageTo(hero.HeroData, hero.HeroData.Parameters.MaxHP(false));
            }
        }
    }

    /// <summary>
    /// First step of battle setup. It clears the ready flag, resets the camera controller and turns
    /// the scenario dungeon camera on.
    /// </summary>
    private void Init()
    {
        IsStageReady = false;

        cameraMoveControl.Reset();

        var scenarioView = MainViewTargetGroupController.Instance.GetView(ScreenType.ScenarioDungeon) as ScenarioDungeonView;
        scenarioView.TurnOnCamera();
    }

    /// <summary>
    /// Both outcome flags must be false before a battle so that OnStageCleared and WaitDead can
    /// act. The rebirth camera plays only when fromRebirth is true.
    /// </summary>
    public void ResetDeathFlag(bool fromRebirth)
    {
        AllPartyDied = false;
        IsStageCleared = false;
        if (fromRebirth)
        {
            StartCoroutine(cameraMoveControl.PlayRebirthCamera());
        }
    }

    /// <summary>
    /// Builds an in-memory stage spec with the honor arena map or the regular PvP map and lets
    /// StageManager create the stage. It then subscribes this controller's handlers to the new
    /// level's events, which are the route into the win, loss and teardown handling.
    /// </summary>
    private IEnumerator BuildStageForParty(bool isHonorArena)
    {
        var levelActorName = "PvPMap_01";
        if (isHonorArena)
        {
            levelActorName = "InfiniteDungeon_01";
        }

        var targetStageSpec = new Inn.Network.API.Definitions.Spec.Battle.Stage.StageSpec()
        {
            Type = StageType.PvPDungeon,
            StageIndex = 1,
            LevelActorName = levelActorName,
            RequireActingpower = 0,
            StageLevel = 1,
            UiStageNameId = string.Empty,
            UniqueName = "PVPDUNGEON",
            WaveGroupName = null,
            AggroPoint = 100,
        };

        stage = new StageData();
        yield return StartCoroutine(GameInstance.Instance.PlayerData.StageManager.CreateStage(targetStageSpec, stage));

        var targetLevel = stage.LevelData;
        targetLevel.OnPartyMemberDiedEvent += OnPartyMemberDied;
        targetLevel.OnAllPartyMemberDiedEvent += OnAllPartyMemberDied;
        targetLevel.OnAllWaveEnemyDiedEvent += OnAllEnemyDied;
        targetLevel.OnBossEnemyDiedEvent += OnBossEnemyDied;
        targetLevel.OnDungeonClearedEvent += OnDungeonCleared;

        LevelActor levelActor = stage.LevelData.LvRendering;
        levelActor.CreateDungeonDustControl();
    }

    /// <summary>
    /// Shows the background wall of the door level, if the stage has one. Nothing is hidden again
    /// here.
    /// </summary>
    private void ShowDungeonWallBG()
    {
        LevelData prevDungeon = stage.DoorLevelData;
        if (prevDungeon != null)
        {
            GameObject dungeonWallBg = prevDungeon.LvRendering.BoxConnector.DungeonModuleBG;
            if (dungeonWallBg != null)
            {
                dungeonWallBg.SetActive(true);
                dungeonWallBg.GetComponent<Renderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// The foreground wall is shown only for the length of a scripted camera move (enter or clear)
    /// and hidden right after.
    /// </summary>
    private void ShowDungeonWallFG()
    {
        LevelData currentDungeon = stage.LevelData;
        GameObject dungeonWallFg = currentDungeon.LvRendering.BoxConnector.DungeonModuleFG;
        if (dungeonWallFg != null)
        {
            dungeonWallFg.SetActive(true);
            dungeonWallFg.GetComponent<Renderer>().enabled = true;
        }
    }

    private void HideDungeonWallFG()
    {
        LevelData currentDungeon = stage.LevelData;
        GameObject dungeonWallFg = currentDungeon.LvRendering.BoxConnector.DungeonModuleFG;
        if (dungeonWallFg != null)
        {
            dungeonWallFg.SetActive(false);
            dungeonWallFg.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Returns every party hero to normal play: it clears the PvP action type, resets buffs,
    /// removes the battle actor and restores HP to max, so arena damage does not carry over. Only
    /// after that does it drop the friend actors and destroy the levels, then switch off the
    /// dungeon camera.
    /// </summary>
    private void RemoveDungeonAndHeroActors(LevelData lvData, ArenaPlayerInfo playerInfo)
    {
        IsStageReady = false;

        for (int i = 0; i < playerInfo.Party.Length; ++i)
        {
            HeroData hero = GameInstance.Instance.PlayerData.HeroManager.FindById(playerInfo.Party[i].InstanceID);

            hero.ActionType.ClearActionType(HeroActionType.PvP);

            hero.Parameters.InitBuffs();
            HeroProcedure.RemoveHeroActorOnly(hero);
            HeroProcedure.ModifyCurrentHP(hero, Convert.ToInt32(hero.Parameters.MaxHP(false)));
        }

        lvData.RemoveAllFriends();

        DestroyAllActiveDungeonLevels();
        var scenarioView = MainViewTargetGroupController.Instance.GetView(ScreenType.ScenarioDungeon) as ScenarioDungeonView;
        scenarioView.TurnOffCamera();
    }

    /// <summary>
    /// StopAllCoroutines ends every coroutine started on this component, including the endless
    /// CameraPositionUpdator. After stage is set to null, any helper that reads stage will throw
    /// until a new stage is built.
    /// </summary>
    protected void DestroyAllActiveDungeonLevels()
    {
        var targetLevel = stage.LevelData;
        StopAllCoroutines();
        GameInstance.Instance.PlayerData.LevelManager.RemoveLevelData(targetLevel);
        GameInstance.Instance.PlayerData.LevelManager.RemoveLevelData(stage.DoorLevelData);

        stage = null;

        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);
    }

    public void ShowTreasureBox()
    {
    }

    public void OpenTreasureBox()
    {
    }

    /// <summary>
    /// Unsubscribes from both static events first, so no further damage or mana callbacks reach a
    /// level that is being removed. PvP flags are then cleared on both sides before the actors and
    /// levels are destroyed.
    /// </summary>
    public virtual void OnDungeonCleared(LevelData lvData)
    {
        BattleProcedure.Damage -= OnAnalysis;
        AccumManaProcedure.ManaAccumulating -= OnManaAccumulating;

        MainViewTargetGroupController.Instance.ScenarioDungeonView.ShowWorldMap();

        UIController.TerminateUI();

        SetPvPStatus(lvData.FriendActors, false);
        SetPvPStatus(lvData.EnemyActors, false);

        RemoveDungeonAndHeroActors(lvData, playerInfo);
    }

    /// <summary>
    /// Unlike most helpers, the dust controls tolerate a null stage.
    /// </summary>
    private void StartDustShaking()
    {
        if (stage != null)
        {
            stage.LevelData.LvRendering.DungeonDustControl.BeginShaking();
        }
    }

    private void StopDustShaking()
    {
        if (stage != null)
        {
            stage.LevelData.LvRendering.DungeonDustControl.StopShaking();
        }
    }

    /// <summary>
    /// Hides head events for every friend, dead or alive. ShowHeroesHeadEvents brings them back for
    /// living heroes only.
    /// </summary>
    private void HideHeroesHeadEvents()
    {
        List<HeroActor> heroes = stage.LevelData.FriendActors;
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroActor hero = heroes[i];
            hero.CombatHeadEvent.SetVisibility(false);
        }
    }

    private void ShowHeroesHeadEvents()
    {
        List<HeroActor> heroes = stage.LevelData.FriendActors;
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroActor hero = heroes[i];
            if (hero.AmIAlive)
            {
                hero.CombatHeadEvent.SetVisibility(true);
            }
        }
    }

    /// <summary>
    /// Moves each friend's head event into the dungeon once per battle. BattleStart then makes the
    /// living ones visible.
    /// </summary>
    private void CreateHeroesHeadEvents()
    {
        List<HeroActor> heroes = stage.LevelData.FriendActors;
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroActor hero = heroes[i];

            hero.CombatHeadEvent.MoveInToDungeon();
        }
    }

    /// <summary>
    /// Bosses get the shared boss life meter instead of a head event. OnBossEnemyDied hides the
    /// meter again.
    /// </summary>
    private void CreateMonstersHeadEvents(List<HeroActor> enemies)
    {
        for (int i = 0; i < enemies.Count; ++i)
        {
            HeroActor monster = enemies[i];
            if (monster.HeroData.HeroSpec.IsBoss)
            {
                UIController.PlayingUI.ShowBossLifeMeter(monster.HeroData);
            }
            else
            {
                monster.CombatHeadEvent.MoveInToDungeon();
            }
        }
    }

    private void OnBossEnemyDied()
    {
        UIController.PlayingUI.HideBossLifeMeter();
    }

    /// <summary>
    /// Must be paired with UnlockScreen. It blocks camera dragging and movement and hides the UI,
    /// menu panel and combat text while a scripted camera plays.
    /// </summary>
    private void LockScreen()
    {
        MainUiConnector.Instance.CameraDragHandler.IsCustomViewChanging = true;
        GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed = false;
        UIController.HideUI();
        MenuPanel.alpha = 0;
        HideAllHeadEventAndDamageText();
    }

    private void UnlockScreen()
    {
        MainUiConnector.Instance.CameraDragHandler.IsCustomViewChanging = false;
        GameInstance.Instance.CameraManager.CameraMoveControl.IsCameraMoveAllowed = true;
        UIController.ShowUI();
        MenuPanel.alpha = 1;
        ShowAllHeadEventAndDamageText();
    }

    /// <summary>
    /// Hides each actor's head event and existing damage texts, and also suppresses damage texts
    /// created later on this level's screen type.
    /// </summary>
    private void HideAllHeadEventAndDamageText()
    {
        stage.LevelData.ForEachActor(delegate(HeroActor actor)
        {
            actor.CombatHeadEvent.SetVisibility(false);
            List<DamageTextBase> texts = actor.HeroData.DamageTexts;
            for (int i = 0; i < texts.Count; ++i)
            {
                texts[i].SetEnabled(false);
            }
        });
        DamageTextManager.Manager.HideNewGeneratedDamageText(ScreenTypeProcedure.GetScreenType(stage.LevelData));
    }

    /// <summary>
    /// Damage texts come back for every actor, but head events come back only for living ones.
    /// </summary>
    private void ShowAllHeadEventAndDamageText()
    {
        stage.LevelData.ForEachActor(delegate(HeroActor actor)
        {
            if (actor.AmIAlive)
            {
                actor.CombatHeadEvent.SetVisibility(true);
            }
            List<DamageTextBase> texts = actor.HeroData.DamageTexts;
            for (int i = 0; i < texts.Count; ++i)
            {
                texts[i].SetEnabled(true);
            }
        });
        DamageTextManager.Manager.ShowNewGeneratedDamageText(ScreenTypeProcedure.GetScreenType(stage.LevelData));
    }

    /// <summary>
    /// Moves the camera every frame without end. It stops only through StopAllCoroutines in
    /// DestroyAllActiveDungeonLevels, or when this GameObject is deactivated or destroyed.
    /// </summary>
    private IEnumerator CameraPositionUpdator()
    {
        while (true)
        {
            cameraMoveControl.UpdateCameraPosition(stage);
            yield return null;
        }
    }

    private void SetPvPStatus(List<HeroActor> heroes, bool flag)
    {
        for (int i = 0; i < heroes.Count; ++i)
        {
            heroes[i].Status.SetIsPvP(flag);
        }
    }

    /// <summary>
    /// Refreshes stats after SetPvPStatus has set the PvP flag, which is why setup always calls
    /// SetPvPStatus first.
    /// </summary>
    private void SetPvPFactors(List<HeroActor> heroes)
    {
        for (int i = 0; i < heroes.Count; ++i)
        {
            StatProcedure.Refresh(heroes[i].HeroData);
        }
    }

    /// <summary>
    /// Set per battle. It selects the map, the network service in CloseBattle, and whether auto
    /// battle is turned on.
    /// </summary>
    private bool isHonorArena;
    /// <summary>
    /// Must be started as a coroutine, and its order matters. It builds the stage, tags the party
    /// for PvP and recreates their actors, and starts the enemy spawn. It places the player heroes,
    /// runs the intro, waits for the enemies, wires mana gauges and buffs, subscribes the event
    /// handlers, and ends by running BattleStart and unlocking the screen.
    /// </summary>
    public IEnumerator CreateDungeonAndAssignHeroes(ArenaPlayerInfo playerInfo, ArenaPlayerInfo enemyInfo, ItemGenBaseSpec item, bool isHonorArena)
    {
        this.playerInfo = playerInfo;
        this.enemyInfo = enemyInfo;
        long[] partyHeroIDList = playerInfo.Party.Select(r => r.InstanceID).ToArray();
        this.isHonorArena = isHonorArena;
        Init();
        ResetDeathFlag(false);
        yield return StartCoroutine(BuildStageForParty(isHonorArena));
        ShowDungeonWallBG();
        MainUiConnector.Instance.CameraDragHandler.CheckVisibleLevelsForMainCamera(true);
        // Zero IDs are skipped here, as empty party slots.
        for (var i = 0; i < partyHeroIDList.Length; i++)
        {
            var heroId = partyHeroIDList[i];
            if (heroId != 0)
            {
                var hero = GameInstance.Instance.PlayerData.HeroManager.FindById(heroId);
                hero.ActionType.AddActionType(HeroActionType.PvP);
            }
        }
        yield return StartCoroutine(HeroProcedure.RemoveHeroActorsOfParty(partyHeroIDList));
        List<HeroData> heroDataList = HeroProcedure.GenHeroActorsOfParty(partyHeroIDList);

        // The enemy spawn is only requested here. WaitForSpawnEnemy collects the actors later,
        // after the intro camera.
        EnemiesList = new List<HeroActor>();
        var enemyFormation = enemyInfo.GetFormation();
        SpawnEnemy(enemyFormation);

        PlayerHeroList = new List<HeroActor>();
        yield return StartCoroutine(HeroProcedure.WaitCreatingHeroActorsOfParty(heroDataList, PlayerHeroList));
        SetPvPStatus(PlayerHeroList, true);
        SetPvPFactors(PlayerHeroList);

        var formation = playerInfo.GetFormation();
        HeroProcedure.AssignActorsTo(stage.LevelData, PlayerHeroList, ActorFoeType.Player, LevelActorConnectorType.SpawnPc, formation);

        stage.LevelData.LvRendering.collisionManager = stage.LevelData.LvRendering.gameObject.AddComponent<LevelActorCollisionManager>();
        stage.LevelData.LvRendering.collisionManager.levelActor = stage.LevelData.LvRendering;

        for (int i = 0; i < PlayerHeroList.Count; ++i)
        {
            HeroActor heroActor = PlayerHeroList[i];
            heroActor.ChangeState(HeroActorStateType.BStand);
            heroActor.Status.SetIsActiveSkillUsable(true);
        }

        StartCoroutine(CameraPositionUpdator());

        ArenaBattleDungeonPlayingUI playingUI = MainViewTargetGroupController.Instance.ScenarioDungeonView.ArenaBattleDungeonPlayingUI;
        playingUI.ArenaUI.SetActive(true);
        playingUI.BattleUIController.DisableAutoBattle();

        // The player panel starts 1000 units to the left of its resting spot and the enemy panel
        // 1000 to the right. Each slides back to its spot over 0.3 seconds.
        var playerIntroUIEndPos = playingUI.PlayerIntroUI.transform.localPosition;
        var playerIntroUIOriginPos = new Vector3(playerIntroUIEndPos.x - 1000, playerIntroUIEndPos.y);
        playingUI.PlayerIntroUI.transform.localPosition = playerIntroUIOriginPos;
        HOTween.To(playingUI.PlayerIntroUI.transform, 0.3f, new TweenParms().Prop("localPosition", playerIntroUIEndPos));

        playingUI.PlayerIntroUI.UpdateFrom(playerInfo);

        var enemyIntroUIEndPos = playingUI.EnemyIntroUI.transform.localPosition;
        var enemyIntroUIOriginPos = new Vector3(enemyIntroUIEndPos.x + 1000, enemyIntroUIEndPos.y);
        playingUI.EnemyIntroUI.transform.localPosition = enemyIntroUIOriginPos;
        HOTween.To(playingUI.EnemyIntroUI.transform, 0.3f, new TweenParms().Prop("localPosition", enemyIntroUIEndPos));

        playingUI.EnemyIntroUI.UpdateFrom(enemyInfo);

        OnStageInit();

        UIController.InitUI(stage, isHonorArena);
        // Auto battle was disabled above. Only honor arena battles turn it back on.
        if (isHonorArena)
        {
            playingUI.BattleUIController.EnableAutoBattle();
        }

        LockScreen();

        // The enter camera and IsStageReady = true happen only when the scenario dungeon view is
        // the current view.
        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            playingUI.Ready.gameObject.SetActive(false);
            playingUI.Go.gameObject.SetActive(false);

            IsStageReady = true;

            yield return null;

            ShowDungeonWallFG();
            yield return StartCoroutine(cameraMoveControl.PlayDungeonEnterCamera());
            HideDungeonWallFG();

            GameInstance.Instance.GlobalObjects.SoundControl.dungeonLevelManager.AdjustSoundsExplicitly();
        }

        yield return StartCoroutine(WaitForSpawnEnemy(enemyFormation));
        SetPvPStatus(EnemiesList, true);
        SetPvPFactors(EnemiesList);

        var playerHeroes = PlayerHeroList.Select(r => r.HeroData).ToList();
        var enemyHeroes = EnemiesList.Select(r => r.HeroData).ToList();

        // Enemy i is bound to gauge i. This is the index pairing that caps enemies at
        // MaxEnemyCount.
        for (int i = 0; i < EnemiesList.Count; ++i)
        {
            enemyManaGauges[i].Init(EnemiesList[i].HeroData);
        }

        enemySkillExecuter = new ArenaSkillExecutor(this, enemyInfo, enemyHeroes, enemyManaGauges);

        // Formation, party passive and item buffs are applied first, and then HP is set to the
        // buffed max. The HP sums taken next are therefore full-health totals and become the 100%
        // marks for the bars. Enemy HP is not reset here.
        for (int i = 0; i < playerHeroes.Count; ++i)
        {
            if (playerHeroes[i] != null)
            {
                playerHeroes[i].Parameters.SetFormationBuff(formation.Spec);

                playerHeroes[i].Parameters.SetPartyBuffPassiveSkillValue(playerHeroes);
                playerHeroes[i].Parameters.SetItemBuff(item);
                HeroProcedure.ModifyCurrentHP(playerHeroes[i], Convert.ToInt32(playerHeroes[i].Parameters.MaxHP(false)));
            }
        }

        playerMaxHP = ArenaProcedure.GetCurrentHPSum(playerHeroes.ToArray());
        enemyMaxHP = ArenaProcedure.GetCurrentHPSum(enemyHeroes.ToArray());

        playingUI.PlayerUserName.text = playerInfo.UserName;
        playingUI.EnemyUserName.text = enemyInfo.UserName;
        playingUI.PlayerUserPower.text = PartyPowerProcedure.GetPartyPower(playerHeroes).ToString();
        playingUI.EnemyUserPower.text = PartyPowerProcedure.GetPartyPower(enemyHeroes).ToString();
        playingUI.PlayerHPGaugeSprite.fillAmount = 1;
        playingUI.EnemyHPGaugeSprite.fillAmount = 1;
        playingUI.ArenaTopBarObject.SetActive(true);
        playingUI.TimerLabel.gameObject.SetActive(true);

        playingUI.ArenaUI.SetActive(false);

        playingUI.SuddenDeathUIControl.Init();

        CreateHeroesHeadEvents();
        // The totals are cleared and the handlers subscribed only after setup, so setup actions
        // are never counted. OnDungeonCleared removes both handlers.
        playerAnalysisMap.Clear();
        enemyAnalysisMap.Clear();
        BattleProcedure.Damage += OnAnalysis;
        AccumManaProcedure.ManaAccumulating += OnManaAccumulating;

        playingUI.Ready.gameObject.SetActive(true);
        playingUI.Go.gameObject.SetActive(true);

        SuddenDeathBegin = false;

        yield return StartCoroutine(BattleStart());
        UnlockScreen();
    }

    private void SpawnEnemy(Party formation)
    {
        stage.SpawnArenaEnemy(formation);
    }

    /// <summary>
    /// Replaces EnemiesList with the actors actually spawned, which the mana gauges and HP bars use
    /// from then on.
    /// </summary>
    private IEnumerator WaitForSpawnEnemy(Party formation)
    {
        List<HeroActor> waveMonsters = new List<HeroActor>();
        yield return StartCoroutine(stage.WaitForSpawnArenaEnemy(formation, waveMonsters));
        EnemiesList = waveMonsters;

        UIController.PlayingUI.CloseWaveGauge();
    }

    /// <summary>
    /// Waits for any active skill and its camera to finish. The engage banner plays only if no
    /// friend is already in battle. The timer starts last, so the countdown excludes the intro.
    /// </summary>
    private IEnumerator BattleStart()
    {
        yield return StartCoroutine(WaitUsingActiveSkill());

        if (!stage.LevelData.FriendActors.Any(actor => actor.Status.IsInBattle))
        {
            yield return StartCoroutine(UIController.PlayingUI.ShowAndHideEngage());
        }

        ShowHeroesHeadEvents();
        CreateMonstersHeadEvents(EnemiesList);
        GameInstance.Instance.BattleEventManager.Add(new EventArenaBattleDungeonStartBattle(stage, EnemiesList));

        isPlaying = true;

        battleSuddendDeathDurationInSec = 60f;
        battleRemainTime = 300f;
    }

    /// <summary>
    /// Polls each friend in turn every 0.1 seconds until it stops using an active skill, then waits
    /// the same way for the skill camera.
    /// </summary>
    public IEnumerator WaitUsingActiveSkill()
    {
        LevelData stageLevel = stage.LevelData;
        for (int i = 0; i < stageLevel.FriendActors.Count; ++i)
        {
            HeroActor hero = stageLevel.FriendActors[i];
            while (hero.Status.IsUsingActiveSkill)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        if (cameraMoveControl != null)
        {
            while (cameraMoveControl.IsPlayingActiveSkillCamera)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    private void TurnOffHPGaugeOfHeroes()
    {
        List<HeroActor> heroes = stage.LevelData.FriendActors;
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroActor hero = heroes[i];
            if (hero.AmIAlive)
            {
                hero.CombatHeadEvent.HPGaugeManager.Clear();
            }
        }
    }

    /// <summary>
    /// Victory staging. It waits for skills and then polls every 0.2 seconds until the last enemy
    /// is killed or its actor is gone. Surviving heroes are moved to victory positions and set to
    /// BattleCry. The clear camera runs on GameInstance, so StopAllCoroutines on this component
    /// does not cut it short.
    /// </summary>
    private IEnumerator WaitRealEndingAndClear(HeroData lastEnemy)
    {
        TurnOffHPGaugeOfHeroes();
        UIController.PlayingUI.BattleUIController.DisableSkillButtons();

        yield return StartCoroutine(WaitUsingActiveSkill());

        if (lastEnemy != null)
        {
            while (lastEnemy.Actor != null)
            {
                if (lastEnemy.Actor.isKilled)
                {
                    break;
                }
                yield return new WaitForSeconds(0.2f);
            }
        }

        LevelData stageLevel = stage.LevelData;
        LevelActor stageLevelActor = stageLevel.LvRendering;
        LevelActorBoxConnector boxConnector = stageLevelActor.BoxConnector;

        List<HeroActor> heroes = stageLevel.FriendActors;

        // Victory positions are used only when there are at least as many as heroes. Otherwise the
        // regular PC spawn positions are used with the same index.
        var heroVictoryPositions = boxConnector.VictoryPcPositions != null && boxConnector.VictoryPcPositions.Count >= heroes.Count
            ? boxConnector.VictoryPcPositions : boxConnector.PcPositions;
        for (int i = 0; i < heroes.Count; ++i)
        {
            HeroActor hero = heroes[i];
            Transform heroPosTransform = heroVictoryPositions[i].transform;

            // Buffs are cleared even on killed heroes. Only the moving and posing are skipped for
            // them.
            hero.buffControl.ClearAll();

            if (hero.isKilled)
            {
                continue;
            }

            hero.Tactics.StopTactics();
            hero.moveControl.Stop();
            Transform heroTrans = hero.transform;
            heroTrans.position = heroPosTransform.position;
            heroTrans.eulerAngles = heroPosTransform.eulerAngles;

            hero.ChangeState(HeroActorStateType.BattleCry);
        }

        if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon)
        {
            LockScreen();
            ShowDungeonWallFG();
            yield return GameInstance.Instance.StartCoroutine(cameraMoveControl.PlayDungeonClearCamera());
            HideDungeonWallFG();
            UnlockScreen();
        }

        OnStageCleared();
    }

    public IEnumerator ShowActiveSkillCamera(HeroActor skillUser)
    {
        yield return null;
    }

    /// <summary>
    /// Ready for the tutorial means a stage exists and its section is marked as in battle.
    /// </summary>
    public bool IsCurrentStageSetReadyForTutorial()
    {
        if (stage == null)
        {
            return false;
        }
        return stage.LevelData.Status.IsSectionInBattle;
    }

    /// <summary>
    /// Suspend clears the in-battle flag before stopping tactics. Resume restarts tactics before
    /// setting the flag, mirroring that order.
    /// </summary>
    public void SuspendAllHeroesInCurrentStageTacticsForTutorial()
    {
        LevelData stageLevel = stage.LevelData;
        stageLevel.Status.SetIsSectionInBattle(false);
        stageLevel.StopTacticsOfAllActors();
    }

    public void ResumeAllHeroesInCurrentStageTacticsForTutorial()
    {
        LevelData stageLevel = stage.LevelData;
        stageLevel.StartTacticsOfAllActors();
        stageLevel.Status.SetIsSectionInBattle(true);
    }

    /// <summary>
    /// Waits one frame at a time until the given hero is killed. Defeat is recorded only if victory
    /// was not set first, and it disables the skill buttons before the death camera plays.
    /// </summary>
    private IEnumerator WaitDead(LevelData lvData, HeroData hero)
    {
        while (!hero.Actor.isKilled)
        {
            yield return null;
        }

        if (!IsStageCleared)
        {
            AllPartyDied = true;
            UIController.PlayingUI.ShowFailUI(lvData);
            UIController.PlayingUI.BattleUIController.DisableSkillButtons();
            yield return StartCoroutine(cameraMoveControl.PlayDeathCamera());
        }
    }

    public void OnWaveCleared(HeroData lastEnemy)
    {
    }
}
