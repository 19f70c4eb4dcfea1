/*
 * Maps workbench indices to running blacksmith jobs and tracks how many benches the current
 * Blacksmith level allows. Init reads the count once and reads it again after each level add or
 * enhance. RegisterWork and DeregisterWork also set or clear each worker's owner id and modifying
 * flag.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
public class BlacksmithWorkbenchManager
{
    #region Fields
    private Dictionary<int, BlacksmithLabor> workBenches = new Dictionary<int, BlacksmithLabor>();
    #endregion

    #region Properties
    public int WorkBenchMaxCount { get; private set; }
    #endregion

    #region Constructor
    public BlacksmithWorkbenchManager()
    {
    }
    #endregion


    #region Procedures
    public void Init()
    {
        //Initial set
        CheckWorkbenchCount();
        //Hook to level up
        InnCustomManager.OnAddOrEnhanceLevelDone += CheckWorkbenchCount;
    }

    private void CheckWorkbenchCount()
    {
        // Without a Blacksmith level the previous count is kept, and that count starts at 0.
        var bkLevel = GameInstance.Instance.PlayerData.LevelManager.FindLevel(LevelType.Blacksmith);
        //(If not found ignore Key)
        if (bkLevel != null)
        {
            var specData = GameInstance.Instance.BlacksmithSpecManager.GetSpecOfLevel(bkLevel.Level);
            WorkBenchMaxCount = specData.BenchCount;
        }
    }

    public void RegisterWork(int workbenchIndex, BlacksmithLabor work)
    {
        BlacksmithLabor labor;
        // An occupied bench or an index at or beyond WorkBenchMaxCount is only logged. The Add
        // below still throws on a duplicate index, while an out-of-range index is stored.
        if (workBenches.TryGetValue(workbenchIndex, out labor))
        {
            DebugLath.LogError("Workbench is alredy occupied");
        }

        if (workbenchIndex >= WorkBenchMaxCount)
        {
            DebugLath.LogError("WorkbenchIndex is over max value");
        }

        workBenches.Add(workbenchIndex, work);
        for (int i = 0; i < work.Workers.Count; ++i)
        {
            HeroData hero = work.Workers[i];
            hero.OwnerPartyID = work.InstanceID;
            hero.ActionType.AddActionType(HeroActionType.ItemModifying);
        }
    }

    /// <summary>
    /// An index with no registered job does nothing.
    /// </summary>
    public void DeregisterWork(int workbenchIndex)
    {
        BlacksmithLabor work;
        if (workBenches.TryGetValue(workbenchIndex, out work))
        {
            workBenches.Remove(workbenchIndex);
            for (int i = 0; i < work.Workers.Count; ++i)
            {
                HeroData hero = work.Workers[i];
                hero.OwnerPartyID = 0;
                hero.ActionType.ClearActionType(HeroActionType.ItemModifying);
            }
        }
    }

    /// <summary>
    /// Returns null for an empty bench.
    /// </summary>
    public BlacksmithLabor GetWork(int workbenchIndex)
    {
        BlacksmithLabor work = null;
        workBenches.TryGetValue(workbenchIndex, out work);
        return work;
    }
    #endregion
}
