using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// A dungeon stage being played: its spec, the level the battle takes place in and the door level it is entered from.
/// </summary>
public class StageData
{
    public StageSpec StageSpec;

    /// <summary>
    /// The level of the battle
    /// </summary>
    public LevelData LevelData;

    /// <summary>
    /// The level the dungeon is entered from (may be null)
    /// </summary>
    public LevelData DoorLevelData;

    /// <summary>
    /// Every hero of the party has died
    /// </summary>
    public bool isAllDied;

    /// <summary>
    /// Puts the wave's monsters in the stage level at its enemy spawn points, each appearing with its spawn effect.
    /// </summary>
    public IEnumerator PositioningAndSetEffectOnMonster(List<HeroActor> monsters)
    {
        List<GameObject> spawnPositions = LevelData.LvRendering.BoxConnector.FindPositions(LevelActorConnectorType.SpawnEnemyMain);

        for (int i = 0; i < monsters.Count; i++)
        {
            HeroActor monster = monsters[i];
            if (spawnPositions.Count > 0)
            {
                LevelData.AddActor(monster, ActorFoeType.Enemy, spawnPositions[i % spawnPositions.Count]);
            }
            else
            {
                LevelData.AddActor(monster, ActorFoeType.Enemy);
            }

            EffectProcedure.CreateRevealEffect(monster.Position);
            yield return null;
        }
    }

    /// <summary>
    /// Starts making the actors of the enemy formation's heroes.
    /// </summary>
    public void SpawnArenaEnemy(Party formation)
    {
        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        foreach (var hero in formation.Heroes.Values)
        {
            if (hero.Actor == null)
            {
                GameInstance.Instance.ActorController.StartCoroutine(heroManager.CreateActor(hero));
            }
        }
    }

    /// <summary>
    /// Waits for the enemy formation's actors and places them in the stage level by their formation positions.
    /// </summary>
    public IEnumerator WaitForSpawnArenaEnemy(Party formation, List<HeroActor> enemies)
    {
        var heroManager = GameInstance.Instance.PlayerData.HeroManager;
        foreach (var hero in formation.Heroes.OrderBy(x => x.Key).Select(x => x.Value))
        {
            yield return GameInstance.Instance.ActorController.StartCoroutine(heroManager.WaitForActorCreationgDone(hero));
            if (hero.Actor != null)
            {
                enemies.Add(hero.Actor);
            }
        }

        if (enemies.Count > 0)
        {
            HeroProcedure.AssignActorsTo(LevelData, enemies, ActorFoeType.Enemy, LevelActorConnectorType.SpawnEnemyMain, formation);
        }
    }
}
