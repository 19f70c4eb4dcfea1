/*
 * Holds one crafting recipe: base item, set, cost, five options with main value bonuses, four
 * material pairs, production time and hero experience. The numbered fields and the array fields
 * sit side by side. ItemGenMaterials.ParseFrom can build a Materials value from the four pairs,
 * and GetValidOptionCount reads only the Options array.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenRecipe
    {
        public static int           InvalidIndex = 0;

        public int                  UniqueIndex;
        public string               UiName;

        public int                  BaseItemId;
        public int                  SetIndex;
        public bool                 IsPreOpen;
        public string               IconName;

        public int                  ProductCost;

        public int                  Option1;
        public int                  Option2;
        public int                  Option3;
        public int                  Option4;
        public int                  Option5;

        public float                MainValueBonus2;
        public float                MainValueBonus3;
        public float                MainValueBonus4;
        public float                MainValueBonus5;

        /// <summary>
        /// Fixed at five slots that start at zero, the invalid option index. Only this array, not
        /// Option1 to Option5, feeds GetValidOptionCount.
        /// </summary>
        public int[]                 Options = new int[5] { 0, 0, 0, 0, 0 };

        public float[]               MainValueBonus = new float[5] { 0f, 0f, 0f, 0f, 0f };
        public float[]               SubValueBonus = new float[5] { 0f, 0f, 0f, 0f, 0f };


        public int                  Material1;
        public int                  Quantity1;

        public int                  Material2;
        public int                  Quantity2;

        public int                  Material3;
        public int                  Quantity3;

        public int                  Material4;
        public int                  Quantity4;

        /// <summary>
        /// Null until assigned; nothing in this class fills it.
        /// </summary>
        public ItemGenMaterials     Materials;

        public int                  ProductTimeInSec;

        public int                  HeroExp;

        public ProductType          ProductCategory;

        public int                  RecipeLevel;

        /// <summary>
        /// 현재 레시피에서 유효한 옵션 개수를 반환합니다.
        /// </summary>
        public int GetValidOptionCount()
        {
            // For example, Options {12, 0, 7, 0, 0} gives 2, and an all-zero array gives 0.
            int count = 0;
            for (int i = 0; i < Options.Length; ++i)
            {
                if (Options[i] != ItemGenOptionSpec.InvalidOptionIndex)
                    ++count;
            }
            return count;
        }
    }
}
