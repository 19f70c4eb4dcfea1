/*
 * Describes one random item option: where it can be created, its unlock level, rarity and
 * frequency, the stat it targets and its value range, plus a formatter for the value.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    public class ItemGenOptionSpec
    {
        /// <summary>
        /// Zero marks an empty option slot. ItemGenRecipe.GetValidOptionCount counts only the
        /// Options entries that differ from this value.
        /// </summary>
        public static int InvalidOptionIndex = 0;

        public int          UniqueIndex;
        public ItemSourceType   CreatePlace;
        public int          UnlockLV    = 0;
        public Rarity       Rarity      = 0;

        public int          Frequency   = 0;       // 빈도수
        public ParamType    TargetParam = 0;
        public float        ValueMin    = 0f;
        public float        ValueMax    = 0f;

        public string           UiDescriptionId;

        // option value as the item windows show it: ratios as percent
        public string GetValueStringForUI(float value)
        {
            // The nine ratio stats from Hit through DrainLife print as percent with one to two
            // decimals, so 0.05 prints as 5.0%. Any other stat prints with up to two decimals, as
            // in 120 or 3.5.
            switch (TargetParam)
            {
                case ParamType.Hit:
                case ParamType.Dodge:
                case ParamType.Critical:
                case ParamType.CriticalDmg:
                case ParamType.Block:
                case ParamType.BlockDmg:
                case ParamType.DeBuffDamageRatio:
                case ParamType.ReflectDamage:
                case ParamType.DrainLife:
                    return string.Format("{0:0.0#}%", value * 100f);
            }

            return value.ToString("0.##");
        }
    }
}
