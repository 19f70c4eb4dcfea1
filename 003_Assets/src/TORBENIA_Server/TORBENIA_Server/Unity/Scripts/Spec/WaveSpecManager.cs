/*
 * Loads every wave row at construction and groups the rows by WaveGroup into lists of WaveData
 * sorted by wave index. Each WaveData carries the row's index, its wave time and its nine monster
 * name columns. GetWaveData hands out the stored list for a group.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Log;

public class WaveSpecManager
{
    public class WaveData
    {
        public int Index;
        public int WaveTimeSec;

        public List<string> SpawnMonsterNames;
    }

    Dictionary<string, List<WaveData>> waveListMap = new Dictionary<string, List<WaveData>>();

    public WaveSpecManager()
    {
        SpecLoader<WaveSpec> specLoader = new SpecLoader<WaveSpec>("WaveSpec_Data");
        var all_specs = specLoader.GetAllSpecList();

        List<WaveData> waveList = null;

        for (int i = 0; i < all_specs.Count; i++)
        {
            var spec = all_specs[i];

            if (waveListMap.TryGetValue(spec.WaveGroup, out waveList) == false)
            {
                waveList = new List<WaveData>();
                waveListMap.Add(spec.WaveGroup, waveList);
            }

            // A repeated index within a group is only logged. The row is still added, so the group
            // ends up with two entries for that index.
            var exist_data = waveList.Exists(x => x.Index == spec.Index);
            if (exist_data == true)
            {
                LoggerLT.Warning(string.Format(
                    "Duplicated wave index[{0}] in same wave group[{1}]",
                    spec.Index,
                    spec.WaveGroup
                    ));
            }

            List<string> spawnMonsters = new List<string>();

            // All nine columns are kept in order, empty ones included. Readers such as
            // StageSpecManager.GetEnemies skip empty names.
            spawnMonsters.Add(spec.MonsterName1);
            spawnMonsters.Add(spec.MonsterName2);
            spawnMonsters.Add(spec.MonsterName3);
            spawnMonsters.Add(spec.MonsterName4);
            spawnMonsters.Add(spec.MonsterName5);
            spawnMonsters.Add(spec.MonsterName6);
            spawnMonsters.Add(spec.MonsterName7);
            spawnMonsters.Add(spec.MonsterName8);
            spawnMonsters.Add(spec.MonsterName9);

            waveList.Add(new WaveData
            {
                Index = spec.Index,
                WaveTimeSec = spec.WaveTimeSec,
                SpawnMonsterNames = spawnMonsters
            });
        }

        // sort by wave index
        foreach (var waveData in waveListMap)
        {
            waveList = waveData.Value;
            // Sorting runs after every row is in place, so row order in the table does not matter:
            // indexes 3, 1, 2 become 1, 2, 3.
            waveList.Sort(delegate (WaveData a, WaveData b)
            {
                return a.Index.CompareTo(b.Index);
            });
        }
    }

    public List<WaveData> GetWaveData(string waveGroupName)
    {
        List<WaveData> value = null;
        // An unknown group throws instead of returning an empty list.
        if (waveListMap.TryGetValue(waveGroupName, out value) == false)
        {
            throw new Exception("No wave data for " + waveGroupName);
        }
        return value;
    }
}
