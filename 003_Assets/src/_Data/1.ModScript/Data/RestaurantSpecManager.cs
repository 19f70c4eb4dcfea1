/*
 * Create loads the restaurant recipe table, and Init appends each recipe's five material and
 * quantity columns to its MaterialId and Quantity lists before keeping it. The lookups search that
 * list row by row, and AvailableSpec filters by cooking level and sorts by UniqueIndex.
 */
using System.Collections.Generic;
using System.Linq;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Restaurant recipes.
/// </summary>
public class RestaurantSpecManager
{
    private SpecLoader<RestaurantSpec> specManager;

    private List<RestaurantSpec> specList = new List<RestaurantSpec>();

    public static RestaurantSpecManager Create()
    {
        RestaurantSpecManager manager = new RestaurantSpecManager();
        manager.specManager = new SpecLoader<RestaurantSpec>(SharedConstants.SpecName_RestaurantSpec);

        manager.Init();

        return manager;
    }

    private void Init()
    {
        var listspec = specManager.GetAllSpecList();

        for (int i = 0; i < listspec.Count; i++)
        {
            var spec = listspec[i];

            // MaterialId and Quantity must already exist on the spec; Init appends all five slots,
            // zeros included, without clearing them, so index i of one pairs with index i of the
            // other.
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

    public RestaurantSpec FindByIndex(int index)
    {
        // Returns the first recipe with that index, or null.
        return specList.Find(x => x.UniqueIndex == index);
    }

    public List<RestaurantSpec> GetAllSpecs()
    {
        // This is the internal list itself, not a copy.
        return specList;
    }

    /// <summary>
    /// Recipes a restaurant of this level can cook
    /// </summary>
    public List<RestaurantSpec> AvailableSpec(int level)
    {
        // E.g. level 3 keeps recipes with MakeLevel up to 3 and returns them as a new list ordered
        // by UniqueIndex.
        return specList.FindAll(x => x.MakeLevel <= level).OrderBy(x => x.UniqueIndex).ToList();
    }
}
