/*
 * Maps an equipment slot to its item sub-category. Weapon, sub weapon, set, the two rune slots and
 * artifact each have their own category, and every other slot type, including None, maps to
 * ItemSubCategory.None.
 */
using Inn.Network.API.Definitions.ItemGen;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
    /// <summary>
    /// 아이템 슬롯 타입 관련 헬퍼
    /// </summary>
    public static class ItemSlotTypeHelper
    {
        /// <summary>
        /// 슬롯 타입을 비트인트 타입 아이템 서브 카테고리로 변경
        /// </summary>
        /// <param name="slotType">슬롯 타입</param>
        /// <returns>서브카테고리 반환</returns>
        public static ItemSubCategory ToSubCategory(this ItemSlotType slotType)
        {
            switch (slotType)
            {
                case ItemSlotType.Weapon:
                    return ItemSubCategory.HeroWeapon;
                    
                case ItemSlotType.SubWeapon:
                    return ItemSubCategory.HeroSubWeapon;
                    
                case ItemSlotType.Set_1:
                    return ItemSubCategory.HeroSet1;
                    
                case ItemSlotType.Rune_1:
                    return ItemSubCategory.HeroRune1;
                    
                case ItemSlotType.Rune_2:
                    return ItemSubCategory.HeroRune2;

                case ItemSlotType.Artifact:
                    return ItemSubCategory.HeroArtifact;

                // Any slot type not listed above falls here, so callers must handle None.
                default:
                    return ItemSubCategory.None;
            }
        }
    }
}
