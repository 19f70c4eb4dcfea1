/*
 * Places hero data into levels as scene actors. A spawn first has HeroDataManager build the actor,
 * then adds it to a level through a door, at a random spot, or at the hidden camera position, and
 * registers it with the inn hero or citizen count manager. Random door spawns use the global
 * random generator to pick a level and side. Citizens spawned at start-up are also tracked in
 * SpawnedHeros by instance ID, which RemoveImmediately uses to drop a hero and its data.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeroSpawnManager : MonoBehaviour
{
    public float SpawnInternalInS;
    public float HeroLobbyWaitingInS;
    public float CleansingInternalInS;
    public float RemainInSFromLastSpawn;
    public float RemainInSFromLastCleansing;
    public List<HeroSpawnManager.SpawnedHeroData> SpawnedHeros = new List<HeroSpawnManager.SpawnedHeroData>();

    /// <summary>
    /// The remaining-time counters start at their full configured intervals.
    /// </summary>
    private void Start()
    {
        this.RemainInSFromLastSpawn = this.SpawnInternalInS;
        this.RemainInSFromLastCleansing = this.CleansingInternalInS;
    }

    /// <summary>
    /// The creating flag stays set for the whole spawn and is cleared both on the early exit and
    /// after spawning. A level is picked by the generator's value modulo the candidate count: a
    /// value of 7 with 3 candidates gives index 1. An even value sends the hero through the right
    /// door.
    /// </summary>
    public IEnumerator SpawnHeroFromRandomFloorRandomDoorByInnHeroCountManager(HeroData heroData)
    {
        heroData.SetCreatingByInnHeroCountManagerFlag(true);

        LevelDataManager lvManager = GameInstance.Instance.PlayerData.LevelManager;
        if (lvManager == null)
            throw new System.Exception("[SpawnHero] null LevelDataManager");

        List<LevelData> candidateLevels = lvManager.GetLevelsThatCanBeEnteredFromInventory();

        if (candidateLevels == null || candidateLevels.Count == 0)
        {
            heroData.SetCreatingByInnHeroCountManagerFlag(false);
            yield break;
        }

        LevelData targetLevel = candidateLevels[GameInstance.Instance.RandomGenerator.Next() % candidateLevels.Count];

        bool useLeftDoor = true;
        if (GameInstance.Instance.RandomGenerator.Next() % 2 == 0)
        {
            useLeftDoor = false;
        }

        // The hero is reserved on the level before the actor coroutine begins.
        targetLevel.ReserveToBeAdded(heroData);
        yield return StartCoroutine(SpawnHero(heroData, targetLevel, true, useLeftDoor, ActorFoeType.Hero));
        heroData.SetCreatingByInnHeroCountManagerFlag(false);
    }

    /// <summary>
    /// Heroes already in a labor party are skipped before any actor is made. Entering heroes use
    /// door 0 on the left and door 1 on the right, each with its own tactic name. Other heroes are
    /// placed at the camera-invisible position with zero rotation.
    /// </summary>
    public IEnumerator SpawnHero(HeroData heroData, LevelData lvData, bool enterOnInit, bool throughLeftDoor = true, ActorFoeType foeType = ActorFoeType.Hero)
    {
        if (heroData.WorkingDungeonPartyInfo.workingParty != null)
            yield break;
        
        yield return StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(heroData));

        if (enterOnInit)
        {
            if (throughLeftDoor == true)
            {
                lvData.AddEnteringHeroFromDoor(heroData, foeType, "NewlyActivatedHeroFromLeft", 0, false);
            }

            else
            {
                lvData.AddEnteringHeroFromDoor(heroData, foeType, "NewlyActivatedHeroFromRight", 1, false);
            }
        }
        else
        {
            lvData.AddActor(heroData.Actor, foeType, ClientConstants.CameraInvisiblePosition, Vector3.zero, false);
        }

        // Only the Hero foe type is counted. Inn monsters spawned here join no hero lists.
        if (foeType == ActorFoeType.Hero)
        {
            GameInstance.Instance.PlayerData.HeroManager.ActiveHiredHeroes.Add(heroData);
            GameInstance.Instance.InnHeroCountManager.AddHero(heroData);
        }
    }

    /// <summary>
    /// The hero must already be in HeroIdMap, or FindById throws. The citizen is placed at a random
    /// level position with a random yaw, and is tracked with zero elapsed time and leaving already
    /// triggered.
    /// </summary>
    public IEnumerator SpawnCitizenOnInit(LevelData level, HeroInfo info)
    {
        HeroData heroData = GameInstance.Instance.PlayerData.HeroManager.FindById(info.InstanceID);

        yield return StartCoroutine(GameInstance.Instance.PlayerData.HeroManager.CreateActor(heroData));

        float yRot = Random.value * 255;

        level.AddEnteringHeroFromPos(heroData, ActorFoeType.Citizen, heroData.HeroSpec.NPCTacticsOnInit, level.GenRandomSpawnPosition(), new Vector3(0, yRot, 0), false);
        List<SpawnedHeroData> spawnedHeros = SpawnedHeros;
        SpawnedHeroData spawnedHeroData = new SpawnedHeroData();
        spawnedHeroData.HeroDataInstanceID = heroData.InstanceID;
        spawnedHeroData.ElapsedInS = 0.0f;
        spawnedHeroData.IsLeavingTriggered = true;
        spawnedHeros.Add(spawnedHeroData);

        GameInstance.Instance.InnCitizenCountManager.AddCitizen(heroData);
    }

    /// <summary>
    /// Only heroes found in SpawnedHeros are removed. The first match drops both the tracking entry
    /// and the hero's data in HeroDataManager.
    /// </summary>
    public void RemoveImmediately(HeroData heroData)
    {
        if (heroData == null)
            return;

        for (int index = 0; index < (int)SpawnedHeros.Count; ++index)
        {
            if (SpawnedHeros[index].HeroDataInstanceID == heroData.InstanceID)
            {
                SpawnedHeros.RemoveAt(index);
                GameInstance.Instance.PlayerData.HeroManager.RemoveHeroData(heroData.InstanceID);
                break;
            }
        }
    }

    /// <summary>
    /// Hired heroes go to the hero count manager and all others to the citizen count manager.
    /// </summary>
    public void AddHeroOrCitizenToProperQueue(HeroData heroData)
    {
        if (heroData.IsHired)
        {
            GameInstance.Instance.InnHeroCountManager.AddHero(heroData);
        }
        else
        {
            GameInstance.Instance.InnCitizenCountManager.AddCitizen(heroData);
        }
    }

    public IEnumerator SpawnInnMonster(HeroData heroData, LevelData lvData, bool enterOnInit, bool throughLeftDoor)
    {
        yield return StartCoroutine(SpawnHero(heroData, lvData, enterOnInit, throughLeftDoor, ActorFoeType.InnMonster));

        // The actor's door index is set after the spawn to match the door used: 0 for left, 1 for
        // right.
        if (throughLeftDoor == true)
        {
            heroData.Actor.DoorIndex = 0;
        }

        else
        {
            heroData.Actor.DoorIndex = 1;
        }
    }

    public class SpawnedHeroData
    {
        public long HeroDataInstanceID;
        public float ElapsedInS;
        public bool IsLeavingTriggered;
    }
}
