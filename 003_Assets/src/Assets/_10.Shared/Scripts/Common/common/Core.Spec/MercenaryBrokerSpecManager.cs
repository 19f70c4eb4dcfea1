/*
 * Loads the mercenary broker specs once, in the constructor. Each spec is indexed by UniqueID and
 * added to a weighted gacha table with its Frequency as the weight, drawing from the shared
 * GameInstance random generator.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Gacha;
using gartaVel.Engine.Randoms;

public class MercenaryBrokerSpecManager
{
    private Dictionary<int, MercenaryBrokerSpec> specMap;
    private GachaTable<MercenaryBrokerSpec> gachaTable;

    public MercenaryBrokerSpecManager()
    {
        var loader = new SpecLoader<MercenaryBrokerSpec>("MercenaryBrokerSpec_Data");

        var list = loader.GetAllSpecList();

        specMap = new Dictionary<int, MercenaryBrokerSpec>();

        for (int i = 0; i < list.Count; i++)
        {
            var spec = list[i];

            // Add throws on a repeated UniqueID, so each ID must appear only once.
            specMap.Add(spec.UniqueID, spec);
        }

        gachaTable = new GachaTable<MercenaryBrokerSpec>(GameInstance.Instance.RandomGenerator);

        foreach (var item in list)
        {
            gachaTable.AddItem(item, item.Frequency);
        }
    }

    public MercenaryBrokerSpec GetSpec(int id)
    {
        MercenaryBrokerSpec res = null;
        if (specMap.TryGetValue(id, out res))
        {
            return res;
        }

        throw new System.Exception("No target spec. id:" + id);
    }

    public MercenaryBrokerSpec GetAlwaysOnListSpec()
    {
        // IDs 1 and 1000 are read with the indexer, so a table lacking either one throws
        // KeyNotFoundException here or in GetHonorSpec.
        return specMap[1];
    }

    public MercenaryBrokerSpec GetHonorSpec()
    {
        return specMap[1000];
    }

    public MercenaryBrokerSpec GetRandomSpec()
    {
        return gachaTable.SelectRandomItem();
    }
}
