/*
 * Builds and tracks the game's hero records. Server data enters through LoadFromServer or
 * RefreshHeroInventory and passes through CreateHeroDataWithoutActor, which fills a HeroData from
 * its spec and registers eligible heroes in HeroIdMap and the hired lists. Scene actors are made
 * later by the CreateActor coroutine, and WaitForActorCreationgDone polls a shared status map
 * until it finishes. The lists are public and shared with other managers: HeroSpawnManager also
 * adds to ActiveHiredHeroes, and RemoveHeroData undoes the registrations.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroDataManager
{
    /// <summary>
    /// Keyed by InstanceID. Only heroes whose spec foe type is Hero and that are hired or built for
    /// the tutorial are put here.
    /// </summary>
    public Dictionary<long, HeroData> HeroIdMap = new Dictionary<long, HeroData>();
    /// <summary>
    /// Hired heroes whose actor exists. They are added when CreateActor finishes or when a spawn
    /// adds them.
    /// </summary>
    public List<HeroData> ActiveHiredHeroes = new List<HeroData>();
    public List<HeroData> AllHiredHeroes = new List<HeroData>();
    public List<HeroData> AllVisitedHeroes = new List<HeroData>();
    
    /// <summary>
    /// Set to false when CreateActor starts for a hero and to true when it ends.
    /// WaitForActorCreationgDone reads it.
    /// </summary>
    private Dictionary<HeroData, bool> actorCreationStatus = new Dictionary<HeroData, bool>();

    public HeroDataManager()
    {
    }

    public static HeroDataManager Create()
    {
        return new HeroDataManager();
    }

    public int HeroCount
    {
        get
        {
            return this.HeroIdMap.Count;
        }
    }

    /// <summary>
    /// Throws instead of returning null when the ID is unknown, so callers that may miss should
    /// check ContainsId first.
    /// </summary>
    public HeroData FindById(long instanceID)
    {
        HeroData heroData = null;
        if (this.HeroIdMap.TryGetValue(instanceID, out heroData))
            return heroData;
        throw new Exception("Failed to find Hero InstanceID : " + instanceID.ToString());
    }

    public bool ContainsId(long instanceID)
    {
        return this.HeroIdMap.ContainsKey(instanceID);
    }

    /// <summary>
    /// Unknown IDs are ignored. The hero leaves the bed manager and HeroIdMap first; the hired
    /// lists are touched only for hired heroes, and the active list only when an actor exists.
    /// </summary>
    public void RemoveHeroData(long instanceID)
    {
        HeroData heroData = null;
        if (!this.HeroIdMap.TryGetValue(instanceID, out heroData))
            return;
        GameInstance.Instance.BedManager.RemoveHero(heroData.InstanceID);
        this.HeroIdMap.Remove(instanceID);
        if (!heroData.IsHired)
            return;
        if (heroData.Actor != null)
            this.ActiveHiredHeroes.Remove(heroData);
        this.AllHiredHeroes.Remove(heroData);
    }

    /// <summary>
    /// Heroes without an actor are left alone, because they are not expected in the active list.
    /// </summary>
    public void DeactivateHiredHero(HeroData heroData)
    {
        if (!(heroData.Actor != null))
            return;
        this.ActiveHiredHeroes.Remove(heroData);
    }

    /// <summary>
    /// Every server inventory entry is built as the player's own hero, so each one is registered as
    /// hired.
    /// </summary>
    public void LoadFromServer(AccountInfo info)
    {
        foreach (var heroes in (IEnumerable<KeyValuePair<string, HeroInfo>>)info.HeroInventory)
            this.CreateHeroDataFromHeroInfo(heroes.Value, true);
    }

    /// <summary>
    /// The isMine flag is passed on as isHired. After the base build, the packed server equipment
    /// is applied, stats are refreshed again and HP is reset to the new maximum, so equipment
    /// bonuses count toward it.
    /// </summary>
    public HeroData CreateHeroDataFromHeroInfo(HeroInfo heroInfo, bool isMine)
    {
        HeroData heroData = this.CreateHeroDataWithoutActor(heroInfo.UniqueName, heroInfo.InstanceID, heroInfo.CurrentLevel, heroInfo.CurrentExp, heroInfo.ReinfoceLevel, heroInfo.ReinfocePoint, heroInfo.HeroSkill, isMine, heroInfo.ExplorationPoint, heroInfo.BlacksmithPoint, heroInfo.CookPoint, heroInfo.AlchemyPoint, heroInfo.BuildPoint, false);
        this.EquipDefaultItem(heroData);
        HeroProcedure.EquipItems(heroData, heroInfo.EquipmentsPacked);
        StatProcedure.Refresh(heroData);
        HeroProcedure.ModifyCurrentHP(heroData, Convert.ToInt32(heroData.Parameters.MaxHP(false)));
        return heroData;
    }

    /// <summary>
    /// A negative work point means "use the spec default": for example, cookPoint -1 gives
    /// heroSpec.CookPoint, while 0 keeps 0. It throws when no spec has the unique name. Equipment
    /// slots, stats and full HP are set last, after registration.
    /// </summary>
    public HeroData CreateHeroDataWithoutActor(string uniqueName, long instanceID, int level, long exp, int reinforceLevel, int reinforcePoint, SkillInfo skillInfo, bool isHired, int explorationPoint, int blacksmithPoint, int cookPoint, int alchemyPoint, int buildPoint, bool forTutorial = false)
    {
        HeroSpec heroSpec = GameInstance.Instance.HeroSpec.FindByName(uniqueName);
        if (heroSpec == null)
            throw new Exception("Failed to find HeroSpec : '" + uniqueName + "'");
        HeroData heroData = new HeroData(heroSpec, skillInfo);
        heroData.InstanceID = instanceID;
        heroData.CurrentLevel = level;
        heroData.CurrentExp = exp;
        heroData.ReinforceLevel.SetReinforceLevel(reinforceLevel);
        heroData.ReinforceLevel.SetReinforcePoint(reinforcePoint);
        heroData.IsHired = isHired;
        heroData.ExplorationPoint = explorationPoint < 0 ? heroSpec.ExplorationPoint : explorationPoint;
        heroData.BlacksmithPoint = blacksmithPoint < 0 ? heroSpec.BlacksmithPoint : blacksmithPoint;
        heroData.CookPoint = cookPoint < 0 ? heroSpec.CookPoint : cookPoint;
        heroData.AlchemyPoint = alchemyPoint < 0 ? heroSpec.AlchemyPoint : alchemyPoint;
        heroData.BuildPoint = buildPoint < 0 ? heroSpec.BuildPoint : buildPoint;
        heroData.FoeType = heroSpec.BaseFoeType;
        heroData.LastDungeonTime = TimeManager.Now();
        if (heroData.FoeType == Inn.Network.API.Definitions.Types.ActorFoeType.Hero && (heroData.IsHired || forTutorial))
        {
            // A new ID is always stored. An existing entry is replaced only when its hero is not
            // in a PvP action, so a hero busy in PvP keeps its record.
            if (!HeroIdMap.ContainsKey(heroData.InstanceID))
                HeroIdMap[heroData.InstanceID] = heroData;
            else if (!HeroIdMap[heroData.InstanceID].ActionType.IsActionType(Inn.Network.API.Definitions.Types.HeroActionType.PvP))
                HeroIdMap[heroData.InstanceID] = heroData;

            if (heroData.IsHired)
            {
                SetHiredHero(heroData);
                // Only hired heroes get here, so building a hero never unlocks a mascot for a
                // citizen or a copy.
                Assets._02.Scripts.AccountMascot.AccountMascotProcedure.TryUnlockAccountMascot(heroSpec);
            }
        }
        EquipDefaultItem(heroData);
        StatProcedure.Refresh(heroData);
        HeroProcedure.ModifyCurrentHP(heroData, Convert.ToInt32(heroData.Parameters.MaxHP(false)));
        return heroData;
    }

    public HeroData CreateHeroDataWithActor(string uniqueName, long instanceID, int level, long exp, int reinforceLevel, int reinforcePoint, SkillInfo skillInfo, bool isHired, int explorationPoint, int blacksmithPoint, int cookPoint, int alchemyPoint, int buildPoint)
    {
        // The actor is built later by a coroutine, so the returned data has no Actor yet. Callers
        // that need it should yield on WaitForActorCreationgDone.
        HeroData heroData = this.CreateHeroDataWithoutActor(uniqueName, instanceID, level, exp, reinforceLevel, reinforcePoint, skillInfo, isHired, explorationPoint, blacksmithPoint, cookPoint, alchemyPoint, buildPoint, false);
        GameInstance.Instance.ActorController.StartCoroutine(this.CreateActor(heroData));
        return heroData;
    }

    public void CheckAsNewHero(HeroData hero)
    {
        GameInstance.Instance.PlayerData.LocalStorage.NewHeroStroage.Add(hero.InstanceID);
    }

    /// <summary>
    /// Skipped when a hero with the same InstanceID is already listed, so calling it twice adds
    /// nothing. The spec name is added to the account's collected set only once, and the foe type
    /// is forced to Hero.
    /// </summary>
    public void SetHiredHero(HeroData hero)
    {
        if (this.AllHiredHeroes.Exists(x => x.InstanceID == hero.InstanceID))
            return;
        this.AllHiredHeroes.Add(hero);
        string uniqueName = hero.HeroSpec.UniqueName;
        List<string> collectedHeroSet = GameInstance.Instance.PlayerData.AccountData.CollectedHeroSet;
        if (!collectedHeroSet.Contains(uniqueName))
            collectedHeroSet.Add(uniqueName);
        hero.FoeType = Inn.Network.API.Definitions.Types.ActorFoeType.Hero;
    }

    public void SetActiveHiredHero(HeroData hero)
    {
        this.ActiveHiredHeroes.Add(hero);
    }

    /// <summary>
    /// The copy gets the new instanceID and is built with isHired false, so it is not put in
    /// HeroIdMap or the hired lists.
    /// </summary>
    public HeroData CopyHeroDataWithoutActor(HeroData heroData, long instanceID)
    {
        HeroData heroData1 = this.CreateHeroDataWithoutActor(heroData.HeroSpec.UniqueName, instanceID, heroData.CurrentLevel, heroData.CurrentExp, heroData.ReinforceLevel.Level, heroData.ReinforceLevel.Point, heroData.HeroSkill.GenSkillInfo(), false, heroData.ExplorationPoint, heroData.BlacksmithPoint, heroData.CookPoint, heroData.AlchemyPoint, heroData.BuildPoint, false);
        this.CopyHeroEquipmentsAndFoeType(heroData, heroData1);
        return heroData1;
    }

    public HeroData CopyHeroDataWithActor(HeroData heroData, long instanceID)
    {
        HeroData heroData1 = this.CreateHeroDataWithActor(heroData.HeroSpec.UniqueName, instanceID, heroData.CurrentLevel, heroData.CurrentExp, heroData.ReinforceLevel.Level, heroData.ReinforceLevel.Point, heroData.HeroSkill.GenSkillInfo(), false, heroData.ExplorationPoint, heroData.BlacksmithPoint, heroData.CookPoint, heroData.AlchemyPoint, heroData.BuildPoint);
        this.CopyHeroEquipmentsAndFoeType(heroData, heroData1);
        return heroData1;
    }

    /// <summary>
    /// Both heroes need matching slot counts, because slots are assigned by index. Each non-null
    /// item is replaced by packing and then unpacking the source item, and empty slots stay null.
    /// Stats and full HP are then recomputed for the copy.
    /// </summary>
    public void CopyHeroEquipmentsAndFoeType(HeroData heroData, HeroData copyHero)
    {
        copyHero.FoeType = heroData.FoeType;
        for (int index = 0; index < heroData.Equipments.Count; ++index)
        {
            if (heroData.Equipments[index] != null)
                copyHero.Equipments[index] = heroData.Equipments[index].Pack().Unpack();
            else
                copyHero.Equipments[index] = null;
        }
        StatProcedure.Refresh(copyHero);
        HeroProcedure.ModifyCurrentHP(copyHero, Convert.ToInt32(copyHero.Parameters.MaxHP(false)));
    }

    /// <summary>
    /// Adds six empty slots to the end of the list. It does not fill existing slots.
    /// </summary>
    private void EquipDefaultItem(HeroData heroData)
    {
        for (int index = 0; index < 6; ++index)
            heroData.Equipments.Add(null);
    }

    /// <summary>
    /// Not registered anywhere and has InstanceID 0. Passing null skill info makes HeroSkill build
    /// level-1 skills from the spec. The work points are set after the HP refresh.
    /// </summary>
    public HeroData CreateDummyHeroData(HeroSpec heroSpec, int level)
    {
        HeroData heroData = new HeroData(heroSpec, null);
        heroData.InstanceID = 0L;
        heroData.CurrentLevel = level;
        heroData.IsHired = false;
        heroData.FoeType = heroSpec.BaseFoeType;
        heroData.LastDungeonTime = TimeManager.Now();
        for (int index = 0; index < 6; ++index)
            heroData.Equipments.Add(null);
        StatProcedure.Refresh(heroData);
        HeroProcedure.ModifyCurrentHP(heroData, Convert.ToInt32(heroData.Parameters.MaxHP(false)));
        heroData.ExplorationPoint = heroSpec.ExplorationPoint;
        heroData.BlacksmithPoint = heroSpec.BlacksmithPoint;
        heroData.CookPoint = heroSpec.CookPoint;
        heroData.AlchemyPoint = heroSpec.AlchemyPoint;
        heroData.BuildPoint = heroSpec.BuildPoint;
        return heroData;
    }

    /// <summary>
    /// Throws if the hero already has an actor. The actor and the data are linked both ways, and
    /// the object is named with the prefab name, a dash and the instance ID, which is cast down to
    /// int for the actor. Sounds load before effects, and only after both does a hired hero join
    /// the active list and the status turn true.
    /// </summary>
    public IEnumerator CreateActor(HeroData heroData)
    {
        if (heroData.Actor != null)
            throw new Exception(string.Format("[HeroDataManager] already has HeroActor: {0}", (object) heroData.HeroSpec.UniqueName));
        actorCreationStatus[heroData] = false;
        ActorContainer container = new ActorContainer();
        HeroActorSpec actorSpec = GameInstance.Instance.HeroActorSpec.FindByName(heroData.HeroSpec.ActorName);
        yield return GameInstance.Instance.ActorController.StartCoroutine(GameInstance.Instance.ActorController.CreateActor(actorSpec.ActorUniqueName, container));
        heroData.Actor = container.Actor;
        heroData.Actor.HeroData = heroData;
        heroData.Actor.instanceID = (int)heroData.InstanceID;
        heroData.Actor.gameObject.name = actorSpec.PrefabName + "-" + heroData.InstanceID.ToString();
        if (heroData.HeroSpec.InitialHitBoxOn)
            heroData.Actor.actionControl.ActorAction_HitBox_Activate();
        heroData.Actor.Init();
        yield return GameInstance.Instance.ActorController.StartCoroutine(heroData.Actor.soundControl.Init(heroData.Actor.HeroActorSpec.SoundCount, heroData.Actor.HeroActorSpec.SoundNames));
        yield return GameInstance.Instance.ActorController.StartCoroutine(heroData.Actor.EffectManager.LoadEffects());
        if (heroData.IsHired)
            SetActiveHiredHero(heroData);
        actorCreationStatus[heroData] = true;
    }

    /// <summary>
    /// A null hero returns at once. A hero with no status entry reads as false, so the loop also
    /// waits through the time before CreateActor has started.
    /// </summary>
    public IEnumerator WaitForActorCreationgDone(HeroData heroData)
    {
        if (heroData == null)
            yield break;
        while (true)
        {
            bool value;
            actorCreationStatus.TryGetValue(heroData, out value);
            if (value)
                break;
            yield return null;
        }
    }

    /// <summary>
    /// Only HeroIdMap and AllHiredHeroes are cleared. ActiveHiredHeroes and AllVisitedHeroes keep
    /// their entries while the inventory is rebuilt as the player's own heroes.
    /// </summary>
    public void RefreshHeroInventory(int invenSize, Dictionary<long, HeroInfo> heroes)
    {
        GameInstance.Instance.PlayerData.AccountData.HeroInventorySize = invenSize;
        this.HeroIdMap.Clear();
        this.AllHiredHeroes.Clear();
        foreach (var hero in heroes)
            this.CreateHeroDataFromHeroInfo(hero.Value, true);
    }
}
