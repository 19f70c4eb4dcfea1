/*
 * Create builds a gacha table for each drop set. Each table gets up to four item entries and an
 * optional no-drop entry, and all tables use GameInstance's shared random generator. Items the
 * given ItemGenSpecManager cannot find are skipped. SelectRandomDropInfo looks the set up by id
 * and rolls its table, and an unknown or empty set answers InvalidIndex.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Gacha;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;

public class ItemDropSetSpecManager
{
    private SpecLoader<ItemDropSetSpec> specManager;
    private Dictionary<int, ItemDropSetSpec> dropSetMap = new Dictionary<int, ItemDropSetSpec>();

    public static ItemDropSetSpecManager Create(ItemGenSpecManager itemGenSpecManager)
    {
        ItemDropSetSpecManager manager = new ItemDropSetSpecManager();
        manager.specManager = new SpecLoader<ItemDropSetSpec>(SharedConstants.SpecName_DropSetSpec_Data);
        manager.Init(itemGenSpecManager);

        return manager;
    }

    private void Init(ItemGenSpecManager itemGenSpecManager)
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];
            // Every set gets its own table but reads GameInstance.Instance.RandomGenerator, so
            // GameInstance must be ready before Create is called.
            var table = new GachaTable<ItemDropSetSpec.DropInfo>(GameInstance.Instance.RandomGenerator);

            AddDropItem(spec, table, itemGenSpecManager, spec.Item1, spec.Item1Count, spec.Frequency1);
            AddDropItem(spec, table, itemGenSpecManager, spec.Item2, spec.Item2Count, spec.Frequency2);
            AddDropItem(spec, table, itemGenSpecManager, spec.Item3, spec.Item3Count, spec.Frequency3);
            AddDropItem(spec, table, itemGenSpecManager, spec.Item4, spec.Item4Count, spec.Frequency4);

            // The no-drop result is added as its own entry with NoDropFrequency as its frequency,
            // and only when that is positive.
            if (spec.NoDropFrequency > 0)
            {
                table.AddItem(new ItemDropSetSpec.DropInfo { itemId = ItemGenBaseSpec.InvalidIndex, count = 0 }, spec.NoDropFrequency);
            }

            spec.dropSet = table;
            // A repeated id overwrites, so FindById returns the later row.
            dropSetMap[spec.id] = spec;
        }
    }

    private static void AddDropItem(ItemDropSetSpec spec, GachaTable<ItemDropSetSpec.DropInfo> table, ItemGenSpecManager itemGenSpecManager, int itemId, int count, int frequency)
    {
        // Invalid IDs, and IDs that ItemGenSpecManager does not know, reach neither baseItemIdList
        // nor the table.
        if (itemId == ItemGenBaseSpec.InvalidIndex || itemGenSpecManager.FindBaseSpec(itemId) == null)
        {
            return;
        }

        // The ID is listed even when its frequency is 0, so baseItemIdList can name items that
        // were never added to the table.
        spec.baseItemIdList.Add(itemId);
        if (frequency > 0)
        {
            table.AddItem(new ItemDropSetSpec.DropInfo { itemId = itemId, count = count }, frequency);
        }
    }

    public ItemDropSetSpec FindById(int dropSetId)
    {
        ItemDropSetSpec spec = null;
        dropSetMap.TryGetValue(dropSetId, out spec);
        return spec;
    }

    /// <summary>
    /// Rolls the drop set; itemId is InvalidIndex when nothing drops
    /// </summary>
    public ItemDropSetSpec.DropInfo SelectRandomDropInfo(int dropSetId)
    {
        var spec = FindById(dropSetId);
        // The as-cast gives null if dropSet is not a GachaTable of DropInfo, and that case is
        // handled like an empty table.
        var table = spec == null ? null : spec.dropSet as GachaTable<ItemDropSetSpec.DropInfo>;
        if (table == null || table.IsEmpty)
        {
            // Same shape as the table's no-drop entry, so callers check a single itemId value for
            // "nothing dropped".
            return new ItemDropSetSpec.DropInfo { itemId = ItemGenBaseSpec.InvalidIndex, count = 0 };
        }

        return spec.dropSet.SelectRandomItem();
    }
}
