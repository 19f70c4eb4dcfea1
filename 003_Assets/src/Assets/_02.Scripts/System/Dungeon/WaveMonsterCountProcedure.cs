using System.Collections.Generic;

/// <summary>
/// Counts the monsters of a stage's waves (from the wave spec), for the wave gauge and the boss battle.
/// </summary>
public static class WaveMonsterCountProcedure
{
    public static int GetMonsterCountInWave(WaveSpecManager.WaveData wave)
    {
        int count = 0;
        for (int i = 0; i < wave.SpawnMonsterNames.Count; ++i)
        {
            if (!CommonCalculator.IsEmptyOrNoneString(wave.SpawnMonsterNames[i]))
                count++;
        }

        return count;
    }

    /// <summary>
    /// The monsters of all the waves of the stage.
    /// </summary>
    public static int GetMaxMonsterCount(StageData stage)
    {
        List<WaveSpecManager.WaveData> waveList = GameInstance.Instance.WaveSpec.GetWaveData(stage.StageSpec.WaveGroupName);

        int count = 0;
        for (int i = 0; i < waveList.Count; ++i)
        {
            count += GetMonsterCountInWave(waveList[i]);
        }

        return count;
    }

    public static bool HasBoss(WaveSpecManager.WaveData wave)
    {
        for (int i = 0; i < wave.SpawnMonsterNames.Count; ++i)
        {
            string monsterName = wave.SpawnMonsterNames[i];
            if (CommonCalculator.IsEmptyOrNoneString(monsterName))
                continue;

            var monsterSpec = GameInstance.Instance.HeroSpec.FindByName(monsterName);
            if (monsterSpec != null && monsterSpec.IsBoss)
                return true;
        }

        return false;
    }
}
