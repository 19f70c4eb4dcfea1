/*
 * Holds the basement row types and a manager that loads two spec tables: per-category base level
 * data keyed by BasementType, and a list of basement rows looked up by position. Create assigns
 * both loaders before Init reads them.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.CollectionSlot;

public class BasementSpec
{
    public string UiName;
    public BasementType Category;
    public BasementGrade Grade;
    public int TotalDuration_MilliSec;
    public int GainItemId;
    public int GainDuration_MilliSec;
    public int GainAmount;
}

public class BasementBaseLevelSpec
{
    public BasementType Category;
    public string LevelActorName;
}

public class BasementSpecManager
{
    public SpecLoader<BasementSpec> basementSpecManager;
    public SpecLoader<BasementBaseLevelSpec> basementLevelSpecManager;
    public Dictionary<BasementType, BasementBaseLevelSpec> BaseLevelSpecs = new Dictionary<BasementType, BasementBaseLevelSpec>();
    public List<BasementSpec> SpecList;

    public static int InvalidId = 0;

    public static BasementSpecManager Create()
    {
        var bsm = new BasementSpecManager();
        bsm.basementLevelSpecManager = new SpecLoader<BasementBaseLevelSpec>("BasementSpec_base");
        bsm.basementSpecManager = new SpecLoader<BasementSpec>("BasementSpec_data");
        bsm.Init();
        return bsm;
    }

    void Init()
    {
        var levelSpecList = basementLevelSpecManager.GetAllSpecList();
        for (int i = 0; i < levelSpecList.Count; i++)
        {
            var spec = levelSpecList[i];
            // Uses indexer assignment, so if two rows share a Category the later one wins without
            // error.
            BaseLevelSpecs[spec.Category] = spec;
        }

        SpecList = basementSpecManager.GetAllSpecList();
    }

    /// <summary>
    /// Ids are one-based positions in the loaded list. Id 1 returns SpecList[0] and id Count
    /// returns the last row. Zero, negative ids and ids above Count return null.
    /// </summary>
    public BasementSpec FindBasementSpec(int id)
    {
        if (id <= 0 || id > SpecList.Count)
            return null;
        return SpecList[id - 1];
    }
}
