using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The waves of monsters of a dungeon stage: their actors are made before the battle, and once
/// every monster of a wave died the next wave comes in, until the last one.
/// </summary>
public class WaveControl
{
    private ModuleDungeonControllerBase controller;
    private List<WaveSpecManager.WaveData> waveList;
    private StageData stage;
    private int currentWaveIndex = -1;

    public WaveMonsterActorLoadControl MonsterActorLoadControl { get; private set; }

    public WaveControl(ModuleDungeonControllerBase controller, List<WaveSpecManager.WaveData> waveList, StageData stage)
    {
        this.controller = controller;
        this.waveList = waveList;
        this.stage = stage;

        MonsterActorLoadControl = new WaveMonsterActorLoadControl(stage);
    }

    /// <summary>
    /// Starts making the monster actors of every wave; returns the waves being made.
    /// </summary>
    public List<WaveSpecManager.WaveData> PrepareWaveThatShouldBePreloaded()
    {
        List<WaveSpecManager.WaveData> loadingList = new List<WaveSpecManager.WaveData>(waveList);
        for (int i = 0; i < loadingList.Count; ++i)
        {
            MonsterActorLoadControl.Load(loadingList[i]);
        }
        return loadingList;
    }

    public IEnumerator WaitForWaveMonsterPreloading(List<WaveSpecManager.WaveData> loadingList)
    {
        for (int i = 0; i < loadingList.Count; ++i)
        {
            yield return MonsterActorLoadControl.WaitForLoading(loadingList[i]);
        }
    }

    /// <summary>
    /// The first wave is in the level: the next ones follow each cleared wave.
    /// </summary>
    public void BeginWave()
    {
        currentWaveIndex = 0;
        stage.LevelData.OnAllWaveEnemyDiedEvent += OnAllWaveEnemyDied;
    }

    public bool IsLastWave
    {
        get { return currentWaveIndex >= waveList.Count - 1; }
    }

    private void OnAllWaveEnemyDied(LevelData lvData, HeroData lastEnemy)
    {
        if (IsLastWave || controller.AllPartyDied || controller.IsStageCleared)
        {
            stage.LevelData.OnAllWaveEnemyDiedEvent -= OnAllWaveEnemyDied;
            return;
        }

        controller.StartCoroutine(BeginNextWave());
    }

    private IEnumerator BeginNextWave()
    {
        currentWaveIndex++;
        WaveSpecManager.WaveData wave = waveList[currentWaveIndex];

        yield return MonsterActorLoadControl.WaitForLoading(wave);

        List<HeroActor> monsters = MonsterActorLoadControl.GetWaveMonsterList(wave);
        yield return controller.StartCoroutine(stage.PositioningAndSetEffectOnMonster(monsters));

        controller.BattleStart(monsters, WaveMonsterCountProcedure.HasBoss(wave));
    }
}
