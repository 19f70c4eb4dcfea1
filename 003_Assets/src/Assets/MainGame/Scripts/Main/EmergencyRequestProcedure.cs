using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An emergency request in the inn: its bar on the top panel (EmergencyRequestController) and the monsters it sends in.
/// </summary>
public static class EmergencyRequestProcedure
{
    private static bool isRunning;
    private static readonly List<HeroData> spawnedMonsters = new List<HeroData>();

    /// <summary>
    /// An emergency request starts: its bar shows
    /// </summary>
    public static void SetForEmergencyRequest()
    {
        isRunning = true;
        spawnedMonsters.Clear();
        MainTopPanel.Instance.EmergencyController.gameObject.SetActive(true);
    }

    /// <summary>
    /// The emergency request is over (cleared or failed): no more monsters come and its bar hides
    /// </summary>
    public static void ClearEmergencyRequest()
    {
        isRunning = false;
        spawnedMonsters.Clear();
        MainTopPanel.Instance.EmergencyController.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends spawnCount monsters of that hero spec into the inn's floors, one every intervalMin..intervalMax seconds,
    /// while the request runs; the player taps them away (HeroActor.OnClickEventInnSpawnedMonster)
    /// </summary>
    public static IEnumerator SpawnMonster(string targetName, float intervalMin, float intervalMax, int spawnCount, EmergencyRequestController.QuestType questType)
    {
        for (int i = 0; i < spawnCount; i++)
        {
            if (!IsRequestRunning(questType))
            {
                yield break;
            }

            var levels = GameInstance.Instance.PlayerData.LevelManager.GetLevelsThatCanBeEnteredFromInventory();
            if (levels == null || levels.Count == 0)
            {
                yield break;
            }

            LevelData targetLevel = levels[GameInstance.Instance.RandomGenerator.Next() % levels.Count];
            bool throughLeftDoor = GameInstance.Instance.RandomGenerator.Next() % 2 == 0;

            HeroData monster = GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataWithoutActor(
                targetName, ClientConstants.GenerateTempID(), 1, 0, 0, 0, null, false, -1, -1, -1, -1, -1);
            spawnedMonsters.Add(monster);

            yield return GameInstance.Instance.HeroSpawnManager.StartCoroutine(
                GameInstance.Instance.HeroSpawnManager.SpawnInnMonster(monster, targetLevel, true, throughLeftDoor));

            if (monster.Actor != null)
            {
                monster.Actor.SetInnSpawnClickHandler();
                monster.StartTactics(ClientConstants.Tactics_InnSpawn);
            }

            yield return new WaitForSeconds(Random.Range(intervalMin, intervalMax));
        }
    }

    /// <summary>
    /// Takes every monster the request sent in out of the inn, one a frame
    /// </summary>
    public static IEnumerator KillAllMonsters()
    {
        var monsters = new List<HeroData>(spawnedMonsters);
        spawnedMonsters.Clear();

        for (int i = 0; i < monsters.Count; i++)
        {
            if (monsters[i].Actor != null)
            {
                HeroProcedure.RemoveHero(monsters[i]);
            }

            yield return null;
        }
    }

    private static bool IsRequestRunning(EmergencyRequestController.QuestType questType)
    {
        if (!isRunning)
        {
            return false;
        }

        if (questType == EmergencyRequestController.QuestType.MainQuest)
        {
            return GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentInstanceID != 0;
        }

        return questType != EmergencyRequestController.QuestType.Invalid;
    }
}
