/*
 * Provides helpers on the item enums: a lazily built list of every sub-category except Invalid, a
 * mapping from sub-category to equipment slot, and formatting of an item's main value for display.
 * The helpers do not call each other. The list is built on the first read and then kept for the
 * life of the process.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.ItemGen
{
    /// <summary>
    /// Item 제너레이터 카탈로그 Enum 관련 유틸 리티.
    /// </summary>
    public static class ItemGenEnumExtentions 
    {
        /// <summary>
        /// Null until the first read of SubCategoryList. After that, every read hands out the same
        /// list instance, so a caller that adds or removes entries changes it for all later
        /// readers.
        /// </summary>
        private static List<ItemSubCategory> cachedSubCategoryList = null;
        public static List<ItemSubCategory> SubCategoryList
        {
            get
            {
                if (cachedSubCategoryList != null)
                    return cachedSubCategoryList;

                cachedSubCategoryList = new List<ItemSubCategory>();
                foreach (ItemSubCategory item in System.Enum.GetValues(typeof(ItemSubCategory)))
                {
                    if (item != ItemSubCategory.Invalid)
                        cachedSubCategoryList.Add(item);
                }

                return cachedSubCategoryList;
            }
        }

        public static ItemSlotType ToSlotType(this ItemSubCategory subCategory)
        {
            switch(subCategory)
            {
                case ItemSubCategory.Weapon:    return ItemSlotType.Weapon;
                case ItemSubCategory.Armor:     return ItemSlotType.Armor;
                case ItemSubCategory.Accessory: return ItemSlotType.Accessory;
                case ItemSubCategory.AtkRune:   return ItemSlotType.AtkRune;
                case ItemSubCategory.DefRune:   return ItemSlotType.DefRune;
                case ItemSubCategory.HpRune:    return ItemSlotType.HpRune;
            }

            // Only the six weapon, armor, accessory and rune sub-categories map to a slot. Every
            // other sub-category, Invalid included, falls through to NoEquip.
            return ItemSlotType.NoEquip;
        }

        // main value as the item windows show it: ratios as percent
        public static string GetValueStringForUI(this ItemMainValueType type, float value)
        {
            switch (type)
            {
                case ItemMainValueType.BlockChance:
                case ItemMainValueType.EvadeChance:
                case ItemMainValueType.CriticalRatio:
                case ItemMainValueType.CriticalDamageRatio:
                case ItemMainValueType.Critical:
                case ItemMainValueType.CriticalDmg:
                case ItemMainValueType.Dodge:
                case ItemMainValueType.Block:
                case ItemMainValueType.Accuracy:
                case ItemMainValueType.heroOptionPower:
                case ItemMainValueType.ItemGrade:
                    // These types are stored as fractions and shown with one to two decimals:
                    // 0.125 becomes 12.5% and 0.1234 becomes 12.34%.
                    return string.Format("{0:0.0#}%", value * 100f);
            }

            // Other types print with up to two decimals and no trailing zeros, so 35.0 gives "35"
            // and 2.456 gives "2.46". The decimal separator follows the current culture.
            return value.ToString("0.##");
        }

    }
}
