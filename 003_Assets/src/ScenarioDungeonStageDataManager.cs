/*
 * Holds the account's unlocked scenario dungeon stage names and the name of the furthest unlocked
 * stage, loaded from the account snapshot and then updated locally. IsUnlocked rejects names
 * missing from the stage spec table, and NextStageCanBeUnlocked compares Normal-difficulty stage
 * indices against the furthest stage. LoadFromServer must run first, because before it the name
 * list is null.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using System;
using System.Collections.Generic;

public class ScenarioDungeonStageDataManager
{
    private List<string> unlockedStageNameList;
    private string unlockedMaxStageName;

    public ScenarioDungeonStageDataManager()
    {
    }

    public string UnlockedMaxStageName
    {
        get { return this.unlockedMaxStageName; }
    }

    public void LoadFromServer(AccountInfo info)
    {
        this.unlockedStageNameList = info.UnlockedScenarioDungeonStageNames;
        this.unlockedMaxStageName = info.UnlockedMaxScenarioDungeonStageName;
    }

    /// <summary>
    /// Adding a name that is already present does nothing.
    /// </summary>
    public void UnlockStage(string stageName)
    {
        if (this.unlockedStageNameList.Contains(stageName))
        {
            return;
        }

        this.unlockedStageNameList.Add(stageName);
    }

    /// <summary>
    /// Throws for a name missing from the spec table, even though the check itself only uses the
    /// name list.
    /// </summary>
    public bool IsUnlocked(string stageName)
    {
        ScenarioDungeonStageSpec stageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(stageName) as ScenarioDungeonStageSpec;
        if (stageSpec == null)
        {
            throw new Exception("Wrong Scenario Stage UniqueName");
        }

        return this.unlockedStageNameList.Contains(stageName);
    }

    /// <summary>
    /// Overwrites the furthest stage without comparing it to the current one.
    /// </summary>
    public void UpdateMaxStage(string stageName)
    {
        this.unlockedMaxStageName = stageName;
    }

    /// <summary>
    /// Returns true only when both stages are Normal and stageName's index is below the furthest
    /// stage's index. For example, furthest index 5 and stage index 3 gives true, while stage index
    /// 5 gives false. It throws when the furthest stage is not Normal.
    /// </summary>
    public bool NextStageCanBeUnlocked(string stageName)
    {
        ScenarioDungeonStageSpec unlockStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(stageName) as ScenarioDungeonStageSpec;

        ScenarioDungeonStageSpec maxUnlockStageSpec = GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(this.unlockedMaxStageName) as ScenarioDungeonStageSpec;
        if (maxUnlockStageSpec.Difficulty != DifficultyType.Normal)
        {
            throw new Exception("Wrong Limit Scenario Stage UniqueName");
        }

        if (unlockStageSpec.Difficulty == DifficultyType.Normal &&
            maxUnlockStageSpec.Difficulty == DifficultyType.Normal &&
            unlockStageSpec.StageIndex < maxUnlockStageSpec.StageIndex)
        {
            return true;
        }

        return false;
    }
}
