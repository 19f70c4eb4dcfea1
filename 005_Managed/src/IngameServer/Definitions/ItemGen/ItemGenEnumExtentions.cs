using System.Collections.Generic;

namespace Inn.Network.API.Definitions.ItemGen
{
    /// <summary>
    /// Item 제너레이터 카탈로그 Enum 관련 유틸 리티.
    /// </summary>
    public static class ItemGenEnumExtentions 
    {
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

            return ItemSlotType.NoEquip;
        }

    }
}
