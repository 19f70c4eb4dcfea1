/*
 * Turns a recipe's four material and quantity pairs into a fixed four-slot array of material
 * entries, keeping the recipe's order.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenMaterial
    {
        public int ItemUniqueIndex;
        public int Count;
    }

    public class ItemGenMaterials
    {
        /// <summary>
        /// Four slots, one for each Material and Quantity pair on ItemGenRecipe; ParseFrom writes
        /// indexes 0 to 3.
        /// </summary>
        public const int MaxCount = 4;

        public ItemGenMaterial[] List = new ItemGenMaterial[MaxCount];
        
        public static ItemGenMaterials ParseFrom(ItemGenRecipe recipe)
        {
            ItemGenMaterials materials = new ItemGenMaterials();

            for (int i = 0; i < materials.List.Length; ++i)
                materials.List[i] = new ItemGenMaterial();

            // Slot i takes Material(i+1) and Quantity(i+1). A pair left at 0 still gets an entry,
            // so the result always has four non-null entries. A null recipe throws
            // NullReferenceException here.
            materials.List[0] = new ItemGenMaterial { ItemUniqueIndex = recipe.Material1, Count = recipe.Quantity1 };
            materials.List[1] = new ItemGenMaterial { ItemUniqueIndex = recipe.Material2, Count = recipe.Quantity2 };
            materials.List[2] = new ItemGenMaterial { ItemUniqueIndex = recipe.Material3, Count = recipe.Quantity3 };
            materials.List[3] = new ItemGenMaterial { ItemUniqueIndex = recipe.Material4, Count = recipe.Quantity4 };

            return materials;
        }
    }
}
