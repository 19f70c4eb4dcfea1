/*
 * Loads alchemy recipe rows and copies each row's five material and quantity columns into the
 * row's lists. It answers searches by ID, by level, running time and type, or by item type. All
 * searches run over specList in table order.
 */
using System.Linq;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

/// <summary>
/// Alchemy.
/// </summary>
public class AlchemySpecManager
{
    private SpecLoader<AlchemySpec> specManager;

    private List<AlchemySpec> specList = new List<AlchemySpec> ();
    private Dictionary<int, AlchemySpec>  alchemyMap = new Dictionary<int, AlchemySpec>();

    public AlchemySpecManager ()
    {
    }

    public static AlchemySpecManager Create ()
    {
        AlchemySpecManager manager = new AlchemySpecManager ();
        manager.specManager = new SpecLoader<AlchemySpec> ("AlchemySpec_Data");

        manager.Init ();

        return manager;
    }

    private void Init ()
    {
        var listspec = specManager.GetAllSpecList ();

        for (int i = 0; i < listspec.Count; i++) {

            var spec = listspec [i];
            // A later row with the same UniqueID replaces the earlier one in alchemyMap.
            alchemyMap [spec.UniqueID] = spec;

            // Values are appended in column order, so MaterialId[i] pairs with Quantity[i].
            spec.MaterialId.Add(spec.Material1);
            spec.MaterialId.Add(spec.Material2);
            spec.MaterialId.Add(spec.Material3);
            spec.MaterialId.Add(spec.Material4);
            spec.MaterialId.Add(spec.Material5);

            spec.Quantity.Add(spec.Quantity1);
            spec.Quantity.Add(spec.Quantity2);
            spec.Quantity.Add(spec.Quantity3);
            spec.Quantity.Add(spec.Quantity4);
            spec.Quantity.Add(spec.Quantity5);


            specList.Add(spec);
        }
    }

    public AlchemySpec FindByIndex(int index)
    {
        return specList.Find(x => x.UniqueID == index);
    }

    public AlchemySpec FindByLevelAndTimeAndType(int level, int runningTime, AlchemyItemType type)
    {
        // Returns the first match in table order, or null.
        return specList.Find(x => x.AlchemyMakeLevel == level && x.RunningTime == runningTime && x.ItemType == type);
    }

    public List<AlchemySpec> GetAllSpecs()
    {
        return specList;
    }

    public List<int> GetAllRunningTimes(AlchemyItemType itemType)
    {
        List<int> timeList = new List<int>();

        for (int i = 0; i < specList.Count; i++)
        {
            if (specList[i].ItemType == itemType)
            {
                // Running times keep table order and duplicates, one entry for each row of the
                // type.
                timeList.Add(specList[i].RunningTime);
            }
        }

        return timeList;
    }

    public List<AlchemySpec> GetItemSpecs(AlchemyItemType itemType)
    {
        List<AlchemySpec> specs = new List<AlchemySpec>();

        for (int i = 0; i < specList.Count; i++)
        {
            if (specList[i].ItemType == itemType)
            {
                specs.Add(specList[i]);
            }
        }

        return specs;
    }

    public List<AlchemySpec> AvailableSpec(int level)
    {
        // The second ordering re-sorts the whole list by UniqueID. Because LINQ ordering is
        // stable, the level ordering only settles ties. Example: level 3 gives IDs 20 (level 1)
        // and 10 (level 3) as [10, 20].
        return specList.FindAll(x => x.AlchemyMakeLevel <= level).OrderByDescending(x => x.AlchemyMakeLevel).OrderBy(x => x.UniqueID).ToList();
    }
}
