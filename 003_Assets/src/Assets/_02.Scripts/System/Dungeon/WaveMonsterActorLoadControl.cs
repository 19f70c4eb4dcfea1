/*
 * Keeps each wave's monster data in a map so that each wave's monsters are created only once. Load
 * creates them and ignores a wave already in the map. WaitForLoading loads if needed, then waits
 * for each monster's actor in turn. GetWaveMonsterList hands out the actors created so far, and a
 * wave that was never loaded yields an empty list.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes the monster actors of the waves of a stage ahead of time (a monster made in the
/// middle of a battle stutters), and hands out each wave's monsters.
/// </summary>
public class WaveMonsterActorLoadControl
{
    private StageData stage;
    private Dictionary<WaveSpecManager.WaveData, List<HeroData>> waveMonsters = new Dictionary<WaveSpecManager.WaveData, List<HeroData>>();

    public WaveMonsterActorLoadControl(StageData stage)
    {
        this.stage = stage;
    }

    public void Load(WaveSpecManager.WaveData wave)
    {
        if (waveMonsters.ContainsKey(wave))
            return;

        List<HeroData> monsters = new List<HeroData>();
        for (int i = 0; i < wave.SpawnMonsterNames.Count; ++i)
        {
            string monsterName = wave.SpawnMonsterNames[i];
            // Empty or none names are skipped, so the list can be shorter than the spawn names.
            if (CommonCalculator.IsEmptyOrNoneString(monsterName))
                continue;

            // Each monster gets a temporary ID and the stage's StageLevel.
            monsters.Add(GameInstance.Instance.PlayerData.HeroManager.CreateHeroDataWithActor(
                monsterName, ClientConstants.GenerateTempID(), stage.StageSpec.StageLevel, 0, 0, 0, null, false, 0, 0, 0, 0, 0));
        }

        // The list is stored even when empty, so a wave with no monsters counts as loaded.
        waveMonsters[wave] = monsters;
    }

    public IEnumerator WaitForLoading(WaveSpecManager.WaveData wave)
    {
        Load(wave);

        List<HeroData> monsters = waveMonsters[wave];
        for (int i = 0; i < monsters.Count; ++i)
        {
            yield return GameInstance.Instance.PlayerData.HeroManager.WaitForActorCreationgDone(monsters[i]);
        }
    }

    public List<HeroActor> GetWaveMonsterList(WaveSpecManager.WaveData wave)
    {
        List<HeroActor> actors = new List<HeroActor>();

        List<HeroData> monsters;
        if (waveMonsters.TryGetValue(wave, out monsters))
        {
            for (int i = 0; i < monsters.Count; ++i)
            {
                // Monsters whose actor is not created yet are left out; call this after
                // WaitForLoading to get the whole wave.
                if (monsters[i].Actor != null)
                    actors.Add(monsters[i].Actor);
            }
        }

        return actors;
    }
}
