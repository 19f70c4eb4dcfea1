/*
 * The constructor loads the hero evolution table and packs each row's five material and quantity
 * column pairs into parallel Materials and Quantitiies lists. GetSpec then searches the rows in
 * table order for grade, class and evolution level.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class HeroEvolutionSpecManager
{
    private SpecLoader<HeroEvolutionSpec> specManager;
    private List<HeroEvolutionSpec> specList = new List<HeroEvolutionSpec>();

    public HeroEvolutionSpecManager()
    {
        specManager = new SpecLoader<HeroEvolutionSpec>(SharedConstants.SpecName_HeroEvolutionSpec);

        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];
            spec.Materials = new List<int>();
            // These are parallel lists: index i of Materials pairs with index i of Quantitiies.
            spec.Quantitiies = new List<int>();

            AddMaterial(spec, spec.Material1, spec.Quantity1);
            AddMaterial(spec, spec.Material2, spec.Quantity2);
            AddMaterial(spec, spec.Material3, spec.Quantity3);
            AddMaterial(spec, spec.Material4, spec.Quantity4);
            AddMaterial(spec, spec.Material5, spec.Quantity5);

            specList.Add(spec);
        }
    }

    private static void AddMaterial(HeroEvolutionSpec spec, int material, int quantity)
    {
        // A material ID of zero or below is dropped together with its quantity, which keeps both
        // lists the same length; e.g. materials 10, 0, 12 give [10, 12].
        if (material <= 0)
        {
            return;
        }

        spec.Materials.Add(material);
        spec.Quantitiies.Add(quantity);
    }

    public HeroEvolutionSpec GetSpec(HeroGrade grade, ClassType classType, int evolutionLevel)
    {
        // Returns null when no row matches; if several match, the earliest in table order wins.
        return specList.Find(x => x.HeroGrade == grade && x.HeroClassType == classType && x.EvolutionLevel == evolutionLevel);
    }
}
