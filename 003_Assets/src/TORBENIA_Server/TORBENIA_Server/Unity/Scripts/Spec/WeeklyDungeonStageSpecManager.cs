/*
 * Loads weekly dungeon stage specs into the shared StageSpecManager maps with StageType.Weekly. It
 * also turns a weekly stage's drop set into reward item specs.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class WeeklyDungeonStageSpecManager : StageSpecManager
{
    public SpecLoader<WeeklyDungeonStageSpec> SpecManager;

    public static WeeklyDungeonStageSpecManager Create()
    {
        var instance = new WeeklyDungeonStageSpecManager();
        instance.SpecManager = new SpecLoader<WeeklyDungeonStageSpec>("StageSpec_Weekly");
        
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
        // Runs after AllSpecs is filled, so the base Init can stamp the type onto each spec and
        // index it.
        Init(StageType.Weekly);
    }

    public static List<ItemGenBaseSpec> GetRewards(WeeklyDungeonStageSpec spec)
    {
        var rewards = new List<ItemGenBaseSpec>();

        var DropSet = GameInstance.Instance.ItemDropSetManager.FindById(spec.DropSetId);

        foreach (var itemId in DropSet.baseItemIdList)
        {
            if (itemId != ItemGenBaseSpec.InvalidIndex)
            {
                var item = GameInstance.Instance.ItemGenSpec.FindBaseSpec(itemId);

                // Unlike the scenario version, a repeated item is added only once. Contains
                // compares items with their Equals.
                if (rewards.Contains(item) == false)
                    rewards.Add(item);
            }
        }

        return rewards;
    }
}
