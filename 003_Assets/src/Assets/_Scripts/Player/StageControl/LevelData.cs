/*
 * Holds the runtime state of one level: its spec and stage, its rendering and UI objects, and the
 * actors on it, sorted into one list per foe type. Actors join through the AddActor overloads,
 * either directly or via the door and position entry helpers. Joining files the actor by foe type,
 * clears any reservation, parents it under the level's rendering object, scales and arms it for
 * combat or non-combat use, and marks Status dirty. Screen swipe callbacks and actor additions
 * also set that dirty flag, and Update consumes it to recompute what is drawn from Status. Kill
 * notifications raise the level's combat events.
 */
using System.Collections;
using System.Collections.Generic;

using Inn.Network.API.Definitions;
using UnityEngine;
using LevelType = Inn.Network.API.Definitions.Types.LevelType;
using LevelFeatureType = Inn.Network.API.Definitions.Types.LevelFeatureType;
using ActorFoeType = Inn.Network.API.Definitions.Types.ActorFoeType;
using LevelActorGroupType = Inn.Network.API.Definitions.Types.LevelActorGroupType;

/// <summary>
/// Any number of subscribers may hook the combat events below; each raising method checks for null
/// subscribers first.
/// </summary>
public class LevelData
{
    public long InstanceID;

    /// <summary>
    /// Callback that ForEachActor invokes once for each actor in the five foe-type lists.
    /// </summary>
    public delegate void ActorFunctor(HeroActor actor);
    public delegate void OnAllPartyMemberDiedEventHandler(LevelData lvData, HeroData hero);
    public delegate void OnAllWaveEnemyDiedEventHandler(LevelData lvData, HeroData lastEnemy);
    public delegate void OnBossMonsterDiedEventHandler();
    public delegate void OnDungeonClearedEventHandler(LevelData lvData);
    public delegate void OnPartyMemberDiedEventHandler(LevelData lvData, HeroData hero);

    // Active Information (+ Change)
    public LevelDataStatus Status = new LevelDataStatus();

    // Spec : Static Information (- Change)
    public LevelActorSpec Spec;
    public StageData Stage;

    // Linked Level Data: for picking up two fairies
    public LevelData LinkedLevelData;

    // Rendering
    public LevelActor LvRendering;
    public PropActor RewardProp;
	
    // UI (UI progressBar, header, rotationArrow, etc)
    public LevelBaseUI LevelUi;

    // Combat Info
    public event OnPartyMemberDiedEventHandler OnPartyMemberDiedEvent;
    public event OnAllPartyMemberDiedEventHandler OnAllPartyMemberDiedEvent;
    public event OnAllWaveEnemyDiedEventHandler OnAllWaveEnemyDiedEvent;
    public event OnBossMonsterDiedEventHandler OnBossEnemyDiedEvent;
    public event OnDungeonClearedEventHandler OnDungeonClearedEvent;

    /// <summary>
    /// Counts friends, citizens, noblesse and every pending reservation, but not enemies or NPCs.
    /// For example, 3 friends, 1 citizen, 0 noblesse and 2 reservations give 6, so with
    /// Spec.MaxPeopleCount of 6, HasRoom turns false. Because reservations are counted, HasRoom
    /// cannot admit a hero into a slot that is already promised to a reserved one.
    /// </summary>
    public int CurrentPeopleCount
    {
        get { return FriendActors.Count + CitizenActors.Count + NoblesseActors.Count + this.reservedHeroToBeAdded.Count; }
    }

    public bool HasRoom
    {
        get { return CurrentPeopleCount < Spec.MaxPeopleCount; }
    }

    public int Floor;   // Tower 몇층
    public string Name; // arena name

    public int Level // Document의 Level을 던전내의 Level 상황에 맞추어.
    {
        get { return level; }
        set { level = value; }
    }

    private int level;

    /// <summary>
    /// Filled by ReserveToBeAdded. An entry leaves when RemoveHeroFromReservation is called, or
    /// when AddActor files that hero's actor.
    /// </summary>
    private List<HeroData> reservedHeroToBeAdded = new List<HeroData>(); // for post-level-loading-add
    /// <summary>
    /// Cache written by GetLiveEnemyInBattleCount on every call.
    /// </summary>
    private int liveEnemyInBattleCount;

    /// <summary>
    /// AddActor files an actor into the list that matches the foe type it is given. RemoveActor
    /// removes from the list that matches HeroData.FoeType at the time of the call, so the two must
    /// agree for removal to find the actor.
    /// </summary>
    public List<HeroActor> FriendActors = new List<HeroActor>();
    public List<HeroActor> EnemyActors = new List<HeroActor>();
    public List<HeroActor> NpcActors = new List<HeroActor>();
    public List<HeroActor> CitizenActors = new List<HeroActor>();
    public List<HeroActor> NoblesseActors = new List<HeroActor>();

    /// <summary>
    /// RemoveActor drops actors from this list; nothing shown here adds to it.
    /// </summary>
    public List<HeroActor> DoorAwaiter = new List<HeroActor>();

    public List<HeroActor> DeadFriendActors = new List<HeroActor>();
    public List<HeroActor> DeadEnemyActors = new List<HeroActor>();

    /// <summary>
    /// Render state is recomputed only on frames where something marked Status dirty. The flag is
    /// then cleared so later frames skip that work. The linked level is updated on every call,
    /// whether or not this level was dirty.
    /// </summary>
    public void Update()
    {
        if (Status.IsDirty)
        {
            UpdateRenderState();
            Status.IsDirty = false;
        }

        // Linked Level Data: for picking up two fairies
        if (LinkedLevelData != null)
            LinkedLevelData.Update();
    }

    // LevelFilterType
    public bool IsDecoLevel
    {
        get { return (Spec.Type == LevelType.Deco); }
    }

    /// <summary>
    /// True for event levels or when the rendering reports a lock. A null LvRendering counts as
    /// unlocked.
    /// </summary>
    public bool IsRestrictedRandomAccess
    {
        get
        {
            if (Spec.Type == LevelType.Event)
                return true;
            if (this.LvRendering != null && this.LvRendering.IsLevelLocked)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Both scenario and battle dungeons map to ScenarioDungeon. Every other level, including arena
    /// and training rooms, keeps the Inn default.
    /// </summary>
    public ScreenType ScreenType
    {
        get
        {
            var screenType = ScreenType.Inn;
            if (this.IsInnLevel)
            {
                screenType = ScreenType.Inn;
            }
            else if (this.IsScenarioDungeonLevel)
            {
                screenType = ScreenType.ScenarioDungeon;
            }
            else if (this.IsBattleDungeonLevel)
            {
                screenType = ScreenType.ScenarioDungeon;
            }
            return screenType;
        }
    }

    /// <summary>
    /// The inn and hunting checks use LevelCategory, while the dungeon checks use Spec.Type
    /// together with the stage's spec type.
    /// </summary>
    public bool IsInnLevel
    {
        get { return Spec.LevelCategory == LevelActorGroupType.LevelActorGroup_InnGroup; }
    }

    public bool IsHuntingDungeonLevel
    {
        get { return Spec.LevelCategory == LevelActorGroupType.LevelActorGroup_Adventure; }
    }

    public bool IsScenarioDungeonLevel
    {
        // A dungeon level whose Stage is null is neither a scenario nor a battle dungeon.
        get { return Spec.Type == LevelType.Dungeon && this.Stage != null && this.Stage.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.Normal; }
    }
    public bool IsBattleDungeonLevel
    {
    get
        {
            if (Spec.Type == LevelType.Dungeon && this.Stage != null)
            {
                if (Stage.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.Boss ||
                    Stage.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.NormalBossEvent ||
                    Stage.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.EventBoss ||
                    Stage.StageSpec.Type == Inn.Network.API.Definitions.Types.StageType.BossStage)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool IsPvpLevel
    {
        get { return Spec.Type == LevelType.Arena; }
    }
    /// <summary>
    /// This flag decides the 0.7 scaling, hit-box activation and weapon parenting in AddActor.
    /// </summary>
    public bool IsLevelForCombat
    {
        get { return Spec.LevelCategory == LevelActorGroupType.LevelActorGroup_Adventure || Spec.LevelCategory == LevelActorGroupType.LevelActorGroup_Battle; }
    }
    public bool IsTrainingRoomLevel
    {
        get { return Spec.Type == LevelType.HeroGym; }
    }

    // Reserve
    public void ReserveToBeAdded(HeroData hero)
    {
        // A hero is reserved only if it is not already reserved, its foe type maps to one of the
        // five lists, its actor exists, and that actor is not already in the list. Otherwise the
        // call is silently ignored.
        List<HeroActor> checkingList = null;
        switch (hero.FoeType)
        {
            case ActorFoeType.Foe_Friend:
                checkingList = FriendActors;
                break;
            case ActorFoeType.Foe_Enemy:
                checkingList = EnemyActors;
                break;
            case ActorFoeType.Foe_Npc:
                checkingList = NpcActors;
                break;
            case ActorFoeType.Foe_Citizen:
                checkingList = CitizenActors;
                break;
            case ActorFoeType.Foe_Noblesse:
                checkingList = NoblesseActors;
                break;
        }
        if (this.reservedHeroToBeAdded.Contains(hero) == false && checkingList != null && hero.Actor != null && checkingList.Contains(hero.Actor) == false)
            this.reservedHeroToBeAdded.Add(hero);
    }

    /// <summary>
    /// Removing a hero that is not reserved does nothing.
    /// </summary>
    public void RemoveHeroFromReservation(HeroData hero)
    {
        if (this.reservedHeroToBeAdded.Contains(hero))
            this.reservedHeroToBeAdded.Remove(hero);
    }

    /// <summary>
    /// Visits friends, then enemies, NPCs, citizens and noblesse, indexing each list and re-reading
    /// Count on every step. Entries the functor appends are therefore visited as well. The dead
    /// lists and DoorAwaiter are not visited.
    /// </summary>
    public void ForEachActor(ActorFunctor functor)
    {
        for (int i = 0; i < FriendActors.Count; i++)
        {
            HeroActor item = FriendActors[i];
            functor(item);
        }

        for (int i = 0; i < EnemyActors.Count; i++)
        {
            HeroActor item = EnemyActors[i];
            functor(item);
        }

        for (int i = 0; i < NpcActors.Count; i++)
        {
            HeroActor item = NpcActors[i];
            functor(item);
        }

        for (int i = 0; i < CitizenActors.Count; i++)
        {
            HeroActor item = CitizenActors[i];
            functor(item);
        }

        for (int i = 0; i < NoblesseActors.Count; i++)
        {
            HeroActor item = NoblesseActors[i];
            functor(item);
        }
    }

    /// <summary>
    /// Recomputed on every read by walking FriendActors.
    /// </summary>
    public int LiveFriendCount
    {
        get
        {
            var cnt = 0;
            for (int i = 0; i < FriendActors.Count; i++)
            {
                HeroActor item = FriendActors[i];
                if (item.AmIAlive)
                    cnt++;
            }
            return cnt;
        }
    }

    /// <summary>
    /// Counts only enemies that are both alive and in battle. Living enemies outside battle do not
    /// keep a wave open.
    /// </summary>
    private int GetLiveEnemyInBattleCount()
    {
        var cnt = 0;
        for (int i = 0; i < EnemyActors.Count; i++)
        {
            HeroActor item = EnemyActors[i];
            if (item.AmIAlive && item.Status.IsInBattle)
                cnt++;
        }
        this.liveEnemyInBattleCount = cnt;
        return this.liveEnemyInBattleCount;
    }

    // Offence and Defence
    public void OnFriendKilled(HeroData hero)
    {
        // The party-wipe check reads AmIAlive, so the killed hero must already report dead. For
        // example, with two friends, the first death leaves a count of 1 and raises only the
        // per-member event. The second leaves 0, which raises the all-dead event and plays the
        // failure sound if the current view is ScenarioDungeon or ArenaBattle. Without an all-dead
        // subscriber, the sound is skipped too.
        if (OnPartyMemberDiedEvent != null)
            OnPartyMemberDiedEvent(this, hero);

        if (LiveFriendCount == 0 && OnAllPartyMemberDiedEvent != null)
        {
            OnAllPartyMemberDiedEvent(this, hero);

            if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon || MainUiConnector.Instance.CurrentView == ScreenType.ArenaBattle)
            {
                GameInstance.Instance.GlobalEffectSoundManager.PlayDungeonFailedSound();
            }
        }
    }

    public void OnEnemyKilled(HeroData heroData)
    {
        // The boss event and the victory sound both depend on a subscriber existing, and the sound
        // also depends on the current view.
        if (heroData.HeroSpec.IsBoss && OnBossEnemyDiedEvent != null)
        {
            OnBossEnemyDiedEvent();

            if (MainUiConnector.Instance.CurrentView == ScreenType.ScenarioDungeon || MainUiConnector.Instance.CurrentView == ScreenType.ArenaBattle)
            {
                GameInstance.Instance.GlobalEffectSoundManager.PlayDungeonVictorySound();
            }
        }

        // The wave ends only when no enemy is left alive in battle and the killed actor itself was
        // in battle. For example, if the last of 3 in-battle enemies dies while in battle, the
        // count is 0 and the event fires with that hero as the last enemy.
        int count = GetLiveEnemyInBattleCount();
        if (count == 0 && heroData.Actor.Status.IsInBattle && OnAllWaveEnemyDiedEvent != null)
        {
            OnAllWaveEnemyDiedEvent(this, heroData);
        }
    }

    public void OnDungeonCleared()
    {
        if (OnDungeonClearedEvent != null)
        {
            OnDungeonClearedEvent(this);
        }
    }

    // The most powerful procedure in this class
    public void AddActor(HeroActor actor, ActorFoeType foeType, Vector3 spawnPos, Vector3 spawnRot, bool isEventHero)
    {
        // An actor that is still in another level and is joining as a friend is first pulled out
        // of that level. If its representative action is PvP, the whole add is abandoned.
        // Non-friend joins skip this removal, and SetContainingLevel below simply overwrites the
        // link.
        if (actor.ContainingLevel != null && foeType == ActorFoeType.Foe_Friend)
        {
            if (actor.HeroData.ActionType.GetRepresentativeType() == Inn.Network.API.Definitions.Types.HeroActionType.PvP)
            {
                return;
            }

            actor.ContainingLevel.RemoveActor(actor);
            actor.RemoveContainingLevel();
        }

        // Refresh foeType on subscribing.
        actor.HeroData.FoeType = foeType;

        // Mirrors the mapping in ReserveToBeAdded. The Contains guard prevents duplicates within
        // one list. An unmapped foe type leaves the actor unlisted, but the rest of the setup
        // still runs.
        List<HeroActor> choosenActorList = null;
        switch (actor.HeroData.FoeType)
        {
            case ActorFoeType.Foe_Friend:
                choosenActorList = FriendActors;
                break;
            case ActorFoeType.Foe_Enemy:
                choosenActorList = EnemyActors;
                break;
            case ActorFoeType.Foe_Npc:
                choosenActorList = NpcActors;
                break;
            case ActorFoeType.Foe_Citizen:
                choosenActorList = CitizenActors;
                break;
            case ActorFoeType.Foe_Noblesse:
                choosenActorList = NoblesseActors;
                break;
        }

        if (choosenActorList != null && choosenActorList.Contains(actor) == false)
            choosenActorList.Add(actor);

        // Clearing the reservation here keeps CurrentPeopleCount from counting this hero twice
        // once it is listed.
        RemoveHeroFromReservation(actor.HeroData);

        // Per-level state is reset so nothing carries over from a previous level: elapsed time
        // goes to zero and all four drop flags to false.
        actor.SetContainingLevel(this);
        actor.TavernHeadEvent.MoveInToLevel();
        actor.CombatHeadEvent.MoveInToLevel();
        actor.Status.LevelElapsedInS = 0;
        actor.PropDropped = false;
        actor.EventPropDropped = false;
        actor.GoldPropDropped = false;
        actor.GemPropDropped = false;

        // Parenting happens before the position and rotation are set. LvRendering must be present.
        CommonProcedure.SetParent(LvRendering.gameObject, actor.gameObject);

        actor.moveControl.SetPosition(spawnPos);
        actor.transform.eulerAngles = spawnRot;

        // In combat levels, scale becomes 0.7 times ModelScale, so 1.2 gives 0.84. The three named
        // prefabs keep whatever local scale they already have. Non-combat levels use the full spec
        // scale and turn the hit box off.
        if (IsLevelForCombat)
        {
            if (actor.HeroActorSpec.PrefabName != "Golem_01" && actor.HeroActorSpec.PrefabName != "Dragon_01" && actor.HeroActorSpec.PrefabName != "Dragon_02")
            {
                var scale = 0.7f * actor.HeroActorSpec.ModelScale;
                actor.transform.localScale = new Vector3(scale, scale, scale);
            }
            actor.actionControl.ActorAction_HitBox_Activate();
        }
        else
        {
            var scale = actor.HeroActorSpec.ModelScale;
            actor.transform.localScale = new Vector3(scale, scale, scale);
            actor.actionControl.ActorAction_HitBox_Deactivate();
        }

        // Each hand's weapon is placed only when that hand has a mesh.
        if (actor.actionControl.boxConnector.WeaponMesh_R != null)
        {
            SetProperPositionOfWeapon(actor, actor.actionControl.boxConnector.WeaponMesh_R, actor.actionControl.boxConnector.WeaponParent_R, actor.actionControl.boxConnector.WeaponSwap_R, isEventHero);
        }
        if (actor.actionControl.boxConnector.WeaponMesh_L != null)
        {
            SetProperPositionOfWeapon(actor, actor.actionControl.boxConnector.WeaponMesh_L, actor.actionControl.boxConnector.WeaponParent_L, actor.actionControl.boxConnector.WeaponSwap_L, isEventHero);
        }

        // AddActor sets the boss-section flag when a boss joins and never clears it.
        if (actor.HeroData.HeroSpec.IsBoss)
        {
            Status.SetIsBossSection(true);
        }

        // InitializeForLevel runs after parenting, placement and scaling. The dirty flag makes the
        // next Update apply the current render state to the new actor, and the rendering is
        // notified last.
        actor.InitializeForLevel();

        // notify
        Status.IsDirty = true;
        LvRendering.OnActorAdded(actor, isEventHero);
    }

    /// <summary>
    /// In combat levels, or in a training room for a hero with the InTraining action, the weapon
    /// goes onto the hand parent. Otherwise it moves to the swap object if one exists, and stays
    /// where it is if not.
    /// </summary>
    private void SetProperPositionOfWeapon(HeroActor actor, GameObject weapon, GameObject parent, GameObject swap, bool isEventHero)
    {
        if (IsLevelForCombat || (IsTrainingRoomLevel && actor.HeroData.ActionType.HasActionType(Inn.Network.API.Definitions.Types.HeroActionType.InTraining)))
        {
            CommonProcedure.SetParent(parent, weapon);
        }
        else
        {
            if (swap != null)
                CommonProcedure.SetParent(swap, weapon);
        }
    }

    /// <summary>
    /// Uses the world position and rotation of the spawn object, with isEventHero false.
    /// </summary>
    public void AddActor(HeroActor actor, ActorFoeType foeType, GameObject spawnPos)
    {
        AddActor(actor, foeType, spawnPos.transform.position, spawnPos.transform.eulerAngles, false);
    }

    /// <summary>
    /// Uses a random free spawn position and a random yaw.
    /// </summary>
    public void AddActor(HeroActor actor, ActorFoeType foeType)
    {
        AddActor(actor, foeType, GenRandomSpawnPosition(), GenRandomEulerAngles(), false);
    }

    /// <summary>
    /// Order: head events are told, then DoorAwaiter, FinalizeForLevel, and finally list removal by
    /// the current FoeType. The actor's containing-level link is left as is; AddActor clears it
    /// separately with RemoveContainingLevel.
    /// </summary>
    public void RemoveActor(HeroActor actor)
    {
        // notify
        actor.TavernHeadEvent.MoveOutFromLevel();
        actor.CombatHeadEvent.MoveOutFromLevel();
        DoorAwaiter.Remove(actor);
        actor.FinalizeForLevel();

        switch (actor.HeroData.FoeType)
        {
            case ActorFoeType.Foe_Enemy:
                EnemyActors.Remove(actor);
                break;
            case ActorFoeType.Foe_Friend:
                FriendActors.Remove(actor);
                break;
            case ActorFoeType.Foe_Npc:
                NpcActors.Remove(actor);
                break;
            case ActorFoeType.Foe_Citizen:
                CitizenActors.Remove(actor);
                break;
            case ActorFoeType.Foe_Noblesse:
                NoblesseActors.Remove(actor);
                break;
        }
    }

    /// <summary>
    /// Swaps in a fresh FriendActors list that holds only dead friends and returns the living ones.
    /// Anyone holding the old list reference keeps the untouched original. The returned actors get
    /// none of RemoveActor's notifications or FinalizeForLevel.
    /// </summary>
    public List<HeroActor> RemoveAllAliveFriends()
    {
        List<HeroActor> friends = FriendActors;
        List<HeroActor> aliveFriends = new List<HeroActor>();
        FriendActors = new List<HeroActor>();

        for (int i = 0; i < friends.Count; i++)
        {
            HeroActor actor = friends[i];
            if (actor.AmIAlive)
            {
                aliveFriends.Add(actor);
            }
            else
            {
                FriendActors.Add(actor);
            }
        }
        return aliveFriends;
    }

    /// <summary>
    /// Hands over the whole list and installs an empty one, with no per-actor notification.
    /// </summary>
    public List<HeroActor> RemoveAllFriends()
    {
        List<HeroActor> friends = FriendActors;
        FriendActors = new List<HeroActor>();
        return friends;
    }

    public List<HeroActor> RemoveAllEnemies()
    {
        List<HeroActor> enemies = EnemyActors;
        EnemyActors = new List<HeroActor>();
        return enemies;
    }

    /// <summary>
    /// Friends target enemies and enemies target friends. NPC, citizen and noblesse actors get
    /// null. An opposing side with no living members gives an empty list, not null.
    /// </summary>
    public List<HeroActor> FindLiveEnemyFor(HeroActor actor)
    {
        List<HeroActor> list = null;
        switch (actor.HeroData.FoeType)
        {
            case ActorFoeType.Foe_Friend:
                list = EnemyActors;
                break;
            case ActorFoeType.Foe_Enemy:
                list = FriendActors;
                break;
            case ActorFoeType.Foe_Npc:
                return null;
        }

        if (list == null)
            return null;

        List<HeroActor> enemyList = new List<HeroActor>();
        for (int i = 0; i < list.Count; i++)
        {
            HeroActor other = list[i];
            if (other.AmIAlive)
            {
                enemyList.Add(other);
            }
        }
        return enemyList;
    }

    /// <summary>
    /// Uses the same side mapping as FindLiveEnemyFor but stops at the first living opponent
    /// without allocating.
    /// </summary>
    public bool IsThereLiveEnemyFor(HeroActor actor)
    {
        List<HeroActor> list = null;
        switch (actor.HeroData.FoeType)
        {
            case ActorFoeType.Foe_Friend:
                list = EnemyActors;
                break;
            case ActorFoeType.Foe_Enemy:
                list = FriendActors;
                break;
            case ActorFoeType.Foe_Npc:
                return false; // 말동무는 공격 안 당한다
            case ActorFoeType.Foe_Citizen:
                return false; // 주민은 공격 안 당한다
            case ActorFoeType.Foe_Noblesse:
                return false; // 귀족은 공격 안 당한다
        }

        for (int i = 0; i < list.Count; i++)
        {
            HeroActor other = list[i];
            if (other.AmIAlive)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first boss in EnemyActors order, alive or dead, or null if there is none.
    /// </summary>
    public HeroActor FindBossActor()
    {
        for (int i = 0; i < EnemyActors.Count; i++)
        {
            HeroActor item = EnemyActors[i];
            if (item.HeroData.HeroSpec.IsBoss)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// The Inn screen covers inn and hunting levels, and ScenarioDungeon covers both dungeon kinds.
    /// Any other screen type gives false.
    /// </summary>
    public bool IsMyScreen(ScreenType screenType)
    {
        if (screenType == ScreenType.Inn && IsInnLevel) return true;
        if (screenType == ScreenType.Inn && IsHuntingDungeonLevel) return true;
        if (screenType == ScreenType.ScenarioDungeon && IsBattleDungeonLevel) return true;
        if (screenType == ScreenType.ScenarioDungeon && IsScenarioDungeonLevel) return true;
        return false;
    }

    /// <summary>
    /// Forwards only when this level belongs to the first screen, whereas the swipe callbacks below
    /// forward unconditionally.
    /// </summary>
    public void OnFirstAppeared(ScreenType firstScreen)
    {
        if (IsMyScreen(firstScreen) == false)
            return;

        LvRendering.OnFirstAppeared(firstScreen);

        Status.IsDirty = true;
    }

    /// <summary>
    /// Each swipe stage forwards to the rendering and marks Status dirty so the next Update
    /// reapplies render state.
    /// </summary>
    public void OnSwipeInBegin(ScreenType inScreen)
    {
        LvRendering.OnSwipeInBegin(inScreen);

        Status.IsDirty = true;
    }

    public void OnSwipeInEnd(ScreenType inScreen)
    {
        LvRendering.OnSwipeInEnd(inScreen);

        Status.IsDirty = true;
    }

    public void OnSwipeOutBegin(ScreenType outScreen)
    {
        LvRendering.OnSwipeOutBegin(outScreen);

        Status.IsDirty = true;
    }

    public void OnSwipeOutEnd(ScreenType outScreen)
    {
        LvRendering.OnSwipeOutEnd(outScreen);

        Status.IsDirty = true;
    }

    /// <summary>
    /// Keeps drawing spawn positions until one lies beyond 2.0 from the actor as measured by
    /// HeroProcedure.GetDistance2Between, with no limit on attempts.
    /// </summary>
    public Vector3 GenWanderingPosition(Actor actor)
    {
        while (true)
        {
            Vector3 pos = GenRandomSpawnPosition();
            if (HeroProcedure.GetDistance2Between(actor, pos) > 2.0f)
                return pos;
        }
    }

    /// <summary>
    /// Tries up to 10 positions and rejects any that fall inside a friend's collision radius. If
    /// all ten are occupied, an eleventh draw is returned without a check.
    /// </summary>
    public Vector3 GenRandomSpawnPosition()
    {
        const int TRY_COUNT = 10;
        for (int i = 0; i < TRY_COUNT; i++)
        {
            Vector3 result = LvRendering.GenRandomSpawnPosition___TEMP();
            if (IsActorOccupied(result) == false)
                return result;
        }
        return LvRendering.GenRandomSpawnPosition___TEMP();
    }

    /// <summary>
    /// For a non-negative draw, the modulo gives a yaw from 0 to 360 inclusive; a draw of 725 gives
    /// 3. Pitch and roll stay zero.
    /// </summary>
    public Vector3 GenRandomEulerAngles()
    {
        var gameInstance = GameInstance.Instance;
        Vector3 angles = new Vector3(0, gameInstance.RandomGenerator.Next() % 361, 0);
        return angles;
    }

    /// <summary>
    /// Only friends are checked, each against its own CollisionRadius. For example, a friend at the
    /// origin with radius 1.5 makes (1,0,1) occupied, since the distance is about 1.414.
    /// </summary>
    public bool IsActorOccupied(Vector3 position)
    {
        for (int i = 0; i < FriendActors.Count; ++i)
        {
            HeroActor actor = FriendActors[i];
            if ((actor != null) && (actor.gameObject != null))
            {
                var dist = Vector3.Distance(actor.Position, position);
                if (dist < actor.HeroActorSpec.CollisionRadius)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Stops tactics on every actor, dead or alive, while the start below restarts them only for
    /// living actors.
    /// </summary>
    public void StopTacticsOfAllActors()
    {
        ForEachActor(delegate(HeroActor actor) { actor.HeroData.StopTactics(); });
    }

    public void StartTacticsOfAllActors()
    {
        ForEachActor(delegate(HeroActor actor)
                      {
                          if (actor.AmIAlive)
                              actor.HeroData.StartTactics();
                      });
    }

    /// <summary>
    /// The UI and fader objects are activated if inactive before CloseLevel is called, and then the
    /// curtain is recorded as closed in Status.
    /// </summary>
    public void CloseCurtain()
    {
        if (!LevelUi.gameObject.activeSelf)
            LevelUi.gameObject.SetActive(true);
        if (!LevelUi.LevelFader.gameObject.activeSelf)
            LevelUi.LevelFader.gameObject.SetActive(true);
        LevelUi.CloseLevel();
        Status.SetIsCurtainClosed(true);
    }

    /// <summary>
    /// The same visibility is applied to the linked level's status.
    /// </summary>
    public void SetIsMainCamVisible(bool visible)
    {
        Status.SetIsMainCamVisible(visible);
        if (LinkedLevelData != null)
            LinkedLevelData.Status.SetIsMainCamVisible(visible);
    }

    /// <summary>
    /// model switches actor and level rendering along with the status flag. lvUI toggles LevelUi
    /// only when it exists. indicator sets head-event visibility on every listed actor.
    /// </summary>
    private void SetRenderState(bool model, bool lvUI, bool life, bool indicator)
    {
        if (model)
        {
            ForEachActor(delegate(HeroActor actor) { actor.TurnOnRendering(); });
            LvRendering.TurnOnRendering();
            Status.SetIsLevelRendered(true);
        }
        else
        {
            ForEachActor(delegate(HeroActor actor) { actor.TurnOffRendering(); });
            LvRendering.TurnOffRendering();
            Status.SetIsLevelRendered(false);
        }

        if (LevelUi != null)
            LevelUi.SetEnabled(lvUI);

        ForEachActor(delegate(HeroActor actor) { actor.TavernHeadEvent.SetVisibility(indicator); });
    }

    /// <summary>
    /// Not visible: everything is off. Visible while a section is clearing or starting: models and
    /// UI are on and indicators are off. Visible otherwise: indicators show only while the curtain
    /// is open.
    /// </summary>
    private void UpdateRenderState()
    {
        if (Status.IsMainCamVisible)
        {
            if (Status.IsSectionClearingOrStarting)
                SetRenderState(true, true, false, false);
            else
                SetRenderState(true, true, !Status.IsCurtainClosed, !Status.IsCurtainClosed);
        }
        else
            SetRenderState(false, false, false, false);
    }

    /// <summary>
    /// Needs a door feature with EventMains, and otherwise logs an error and returns. doorIndex
    /// must be valid for EventMains, DoorManagers and EventInits. The door opens before AddActor
    /// runs. The spawn yaw is the negated yaw of the entry object. Enemies are forced to scale 1.5
    /// after AddActor, which overrides the combat scaling. A coroutine on the door then closes it
    /// later.
    /// </summary>
    public void AddEnteringHeroFromDoor(HeroData heroData, ActorFoeType foeType, string enteringTacticsName, int doorIndex, bool isEventHero)
    {
        var door = this.LvRendering.GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        if (door == null)
        {
            gartaVel.Engine.Log.LoggerLT.Error("Cannot Enter [No Door] : " + this.LvRendering.LvData.Spec.AssetName);
            return;
        }

        if (door.EventMains == null)
        {
            gartaVel.Engine.Log.LoggerLT.Error("Cannot Enter [No EventMains] : " + this.LvRendering.LvData.Spec.AssetName);
            return;
        }

        GameObject initializerGameObject = door.EventMains[doorIndex];
        Vector3 spawnRot = initializerGameObject.transform.eulerAngles;
        spawnRot.y *= -1.0f;

        door.DoorManagers[doorIndex].RequestOpenDoor(heroData.Actor);

        AddEnteringHeroFromPos(heroData, foeType, enteringTacticsName, initializerGameObject.transform.position, spawnRot, isEventHero);

        if (foeType == ActorFoeType.Foe_Enemy)
            heroData.Actor.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		
        door.StartCoroutine(CloseDoor(door, doorIndex, heroData.Actor));
    }

    /// <summary>
    /// Polls every 0.1 seconds and stops if the actor is destroyed, or once moveControl judges that
    /// the move from the position sampled before the loop to the current position has passed or
    /// nearly reached the EventInits target. A null actor closes the door at once.
    /// </summary>
    private IEnumerator CloseDoor(LevelFeatureDoor doorFeature, int doorIndex, HeroActor actor)
    {
        var targetPosition = doorFeature.EventInits[doorIndex].transform.position;

        if (actor != null)
        {
            var lastPosition = actor.Position;
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (actor == null || actor.gameObject == null)
                {
                    break;
                }
                if (actor.moveControl.IsPassedByOrNearlyReachedToTarget(lastPosition, actor.Position, targetPosition))
                {
                    break;
                }
            }
        }

        doorFeature.DoorManagers[doorIndex].RequestCloseDoor(actor);
    }

    /// <summary>
    /// Tactics start only for a non-empty name. Otherwise the hero's tactics are left as they are.
    /// </summary>
    public void AddEnteringHeroFromPos(HeroData heroData, ActorFoeType foeType, string enteringTacticsName, Vector3 pos, Vector3 eulerAngle, bool isEventHero)
    {
        AddActor(heroData.Actor, foeType, pos, eulerAngle, isEventHero);

        if (!string.IsNullOrEmpty(enteringTacticsName))
            heroData.StartTactics(enteringTacticsName);
    }

    /// <summary>
    /// Clears the actor from the left sleep, right sleep and sit features. Features the level lacks
    /// are skipped.
    /// </summary>
    public void ClearEventState(Actor actor)
    {
        var sleepL = LvRendering.GetFeature<LevelFeatureSleepL>(LevelFeatureType.SleepL);
        ClearEventState(sleepL, actor);

        var sleepR = LvRendering.GetFeature<LevelFeatureSleepR>(LevelFeatureType.SleepR);
        ClearEventState(sleepR, actor);

        var sit = LvRendering.GetFeature<LevelFeatureSit>(LevelFeatureType.Sit);
        ClearEventState(sit, actor);
    }

    /// <summary>
    /// Matching slots are set to null rather than removed, so the indices of the other slots stay
    /// fixed.
    /// </summary>
    private void ClearEventState(LevelFeatureBasicTwoState features, Actor actor)
    {
        if (features != null)
        {
            for (int i = 0; i < features.EventStates.Count; ++i)
            {
                if (features.EventStates[i] == actor)
                {
                    features.EventStates[i] = null;
                }
            }
        }
    }

    /// <summary>
    /// Destroys the reward prop's game object. The RewardProp field itself is left pointing at it.
    /// </summary>
    public void RemoveAllAttachments()
    {
        if (this.RewardProp != null)
        {
            UnityEngine.Object.Destroy(this.RewardProp.gameObject);
        }
    }
}
