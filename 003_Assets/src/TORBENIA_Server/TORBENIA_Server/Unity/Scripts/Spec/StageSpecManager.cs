/*
 * Loads stage specs for guerrilla and scenario dungeons and provides shared lookups by name and by
 * stage index. Each subclass's Create builds a loader. Its parameterless Init copies every loaded
 * row into AllSpecs and then calls the base Init(StageType), which stamps the type onto each spec
 * and fills the two maps. Static helpers use the GameInstance managers to turn a stage spec into
 * its reward item specs or its distinct enemy hero specs.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Log;

public class GuerrillaDungeonStageSpecManager : StageSpecManager
{
    public SpecLoader<GuerrillaDungeonStageSpec> SpecManager;

    public static GuerrillaDungeonStageSpecManager Create()
    {
        var instance = new GuerrillaDungeonStageSpecManager();
        instance.SpecManager = new SpecLoader<GuerrillaDungeonStageSpec>("StageSpec_Guerrilla");
        instance.Init();
        return instance;
    }

    void Init()
    {
        var specs = SpecManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            AllSpecs.Add(specs[i]);
        }
        // Must come after AllSpecs is filled, because the base Init only indexes what is already
        // in the list.
        Init(StageType.Guerrilla);
    }
}

public class ScenarioDungeonStageSpecManager : StageSpecManager
{
    SpecLoader<ScenarioDungeonStageSpec> specManager;

    public static ScenarioDungeonStageSpecManager Create()
    {
        var instance = new ScenarioDungeonStageSpecManager();
        instance.Init();
        return instance;
    }

    void Init()
    {
        // Unlike the guerrilla manager, this one creates the loader here. It keeps the loader
        // because the query members below read from it rather than from AllSpecs.
        specManager = new SpecLoader<ScenarioDungeonStageSpec>("StageSpec_Scenario");
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            AllSpecs.Add(specs[i]);
        }
        Init(StageType.Scenario);
    }

    public List<ScenarioDungeonStageSpec> GetStageList(int dungeonIndex, DifficultyType difficulty)
    {
        return specManager.GetAllSpecList().FindAll(x => x.DungeonIndex == dungeonIndex && x.Difficulty == difficulty);
    }

    public List<ScenarioDungeonStageSpec> GetAllSpecs
    {
        get
        {
            return specManager.GetAllSpecList();
        }
    }

    public List<ScenarioDungeonStageSpec> FirstStageList
    {
        get
        {
            // Matches any name that contains "_01" anywhere, not only as a suffix.
            return specManager.GetAllSpecList().FindAll(x => x.UniqueName.Contains("_01"));
        }
    }

    public static List<ItemGenBaseSpec> GetRewards(ScenarioDungeonStageSpec stageSpec)
    {
        List<ItemGenBaseSpec> rewards = new List<ItemGenBaseSpec>();

        var dropset = GameInstance.Instance.ItemDropSetManager.FindById(stageSpec.DropSetId);

        foreach (var itemId in dropset.baseItemIdList)
        {
            // Invalid ids in the drop set are skipped. Each repeated valid id adds its own entry,
            // so duplicate rewards stay in the result.
            if (itemId != ItemGenBaseSpec.InvalidIndex)
            {
                rewards.Add(GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemId));
            }
        }

        return rewards;
    }
}

public class StageSpecManager
{
    public Dictionary<string, StageSpec> SpecNameMap = new Dictionary<string, StageSpec>();
    public Dictionary<int, StageSpec> IndexMap = new Dictionary<int, StageSpec>();

    public List<StageSpec> AllSpecs = new List<StageSpec>();

    protected virtual void Init(StageType type)
    {
        for (int i = 0; i < AllSpecs.Count; i++)
        {
            var stageSpec = AllSpecs[i];
            stageSpec.Type = type;
            // Uses indexer assignment, so duplicate names or stage indexes do not throw. The last
            // spec processed wins that key, while AllSpecs keeps every spec.
            SpecNameMap[stageSpec.UniqueName] = stageSpec;
            IndexMap[stageSpec.StageIndex] = stageSpec;
        }
    }

    /// <summary>
    /// Throws rather than returning null when the name is unknown. FindByIndex does the same for
    /// stage indexes.
    /// </summary>
    public StageSpec FindByName(string uniqueName)
    {
        StageSpec value = null;
        if (SpecNameMap.TryGetValue(uniqueName, out value))
        {
            return value;
        }

        throw new Exception("Failed to find T by Name : '" + uniqueName + "'");
    }

    public StageSpec FindByIndex(int stageIndex)
    {
        StageSpec value = null;
        if (IndexMap.TryGetValue(stageIndex, out value))
        {
            return value;
        }

        throw new Exception("Failed to find T by index : '" + stageIndex + "'");
    }

    public int GetStageCount()
    {
        return AllSpecs.Count;
    }

    public static List<HeroSpec> GetEnemies(StageSpec stageSpec)
    {
        List<HeroSpec> enemies = new List<HeroSpec>();

        var waveDataList = GameInstance.Instance.WaveSpec.GetWaveData(stageSpec.WaveGroupName);
        foreach (var waveData in waveDataList)
        {
            foreach (var uniqueName in waveData.SpawnMonsterNames)
            {
                // The duplicate check runs before the empty check, so each distinct name is looked
                // up only once. Names that IsEmptyOrNoneString flags are skipped.
                if (enemies.Exists(x => x.UniqueName == uniqueName))
                {
                    continue;
                }

                if (CommonCalculator.IsEmptyOrNoneString(uniqueName))
                {
                    continue;
                }

                var enemySpec = GameInstance.Instance.HeroSpec.FindByName(uniqueName);

                enemies.Add(enemySpec);
            }
        }
        enemies.Sort(delegate (HeroSpec a, HeroSpec b)
        {
            // Sorts by IsBoss in descending order. For a boss a and a non-boss b,
            // false.CompareTo(true) is -1, so the boss comes first. List.Sort is not stable, so
            // order among equal entries is not kept.
            return b.IsBoss.CompareTo(a.IsBoss);
        });

        return enemies;
    }
}
