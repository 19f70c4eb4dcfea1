/*
 * Loads the collect event table and its reward table, then turns each event's three numbered item
 * and count column pairs into a list of item IDs and a dictionary from item ID to required count.
 * Create is the only way to build one, and it runs Init before returning.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

public class CollectEventSpecManager
{
    private SpecLoader<CollectEventSpec> specManager;
    private SpecLoader<CollectEventRewardSpec> rewardSpecManager;

    public static CollectEventSpecManager Create()
    {
        CollectEventSpecManager manager = new CollectEventSpecManager();
        manager.specManager = new SpecLoader<CollectEventSpec>(SharedConstants.SpecName_CollectEventSpec);
        manager.rewardSpecManager = new SpecLoader<CollectEventRewardSpec>(SharedConstants.SpecName_CollectEventRewardSpec);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        foreach (var spec in specManager.GetAllSpecList())
        {
            // Both collections are replaced rather than added to, so each spec ends up holding
            // only the items from its own columns.
            spec.CollectItemIndexs = new List<int>();
            spec.CollectItemCounts = new Dictionary<int, int>();

            AddCollectItem(spec, spec.CollectItemID_01, spec.Count_01);
            AddCollectItem(spec, spec.CollectItemID_02, spec.Count_02);
            AddCollectItem(spec, spec.CollectItemID_03, spec.Count_03);
        }
    }

    private static void AddCollectItem(CollectEventSpec spec, int itemId, int count)
    {
        // An item ID of 0 is skipped; e.g. IDs 501, 0, 502 with counts 3, 9, 4 give the list [501,
        // 502] and counts {501: 3, 502: 4}.
        if (itemId == 0)
        {
            return;
        }

        spec.CollectItemIndexs.Add(itemId);
        // A repeated ID is listed once per column, but the dictionary keeps only its last count.
        spec.CollectItemCounts[itemId] = count;
    }
}
