/*
 * Connects an equipment inventory list to choosing one replacement item for a given hero slot. The
 * constructor reads the item currently in that slot to mark superior candidates. It then installs
 * a filter that keeps items matching the slot's subcategory and the hero's class, hooks the click
 * handler, and builds the list. A short press toggles a single selection held in SelectedItemId,
 * where 0 means none, and raises StatusChanged. A long press opens the item detail popup instead.
 */
using System;
using System.Linq;
using Assets._02.Scripts.UI2.Win;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;

namespace Assets._02.Scripts.HeroManagement
{
    public class UiHeroEquipmentInventoryController
    {
        public event Action StatusChanged;

        private HeroData targetHeroData;

        private InventoryControllerEquip equipmentInventory;

        public UiHeroEquipmentInventoryController(InventoryControllerEquip equipmentInventory, HeroData heroData, int slotIndex)
        {
            targetHeroData = heroData;
            SelectedSlot = slotIndex;

            this.equipmentInventory = equipmentInventory;

            // slotIndex must be a valid index into the hero's equipment list.
            ItemInstance targetItemInstance = heroData.Equipments[slotIndex];
            equipmentInventory.ShowSuperiorMarkCompareToTargetItem(targetItemInstance);

            equipmentInventory.SetAutoStatusLabel();
            equipmentInventory.SetAutoBlindIcon();
            // The filter and click handler are attached before CreateListContents, so the first
            // build already applies the filter.
            equipmentInventory.Filter += itemCandidateFilter;
            equipmentInventory.Clicked += OnClickedCandidateIcon;
            equipmentInventory.CreateListContents(null, false, false);
            // Slots 0 to 2 are equipment and slots from 3 are runes, matching the offset of 3 used
            // by the rune icon updater. For example, slot 4 gets the runes empty text.
            if (slotIndex < 3)
            {
                equipmentInventory.SetEmptyLabel(ConstString.UI_NoAvailableEquipments);
            }
            else
            {
                equipmentInventory.SetEmptyLabel(ConstString.UI_NoAvailableRunes);
            }

            // Starts with no item selected.
            SelectedItemId = 0;
        }

        public bool InputLocked { get; set; }

        public int SelectedSlot { get; private set; }
        public long SelectedItemId { get; private set; }

        private void OnClickedCandidateIcon(InventoryIconContext<ItemInstance> iconContext, bool isLongPress)
        {
            if (iconContext == null || iconContext.TargetData == null)
            {
                return;
            }

            if (!isLongPress)
            {
                // A short press on an item that is being modified is ignored.
                if (iconContext.TargetData.IsModifying)
                {
                    return;
                }
                // Pressing the already selected item deselects it and restores its button colour.
                if (SelectedItemId == iconContext.TargetData.InstanceID)
                {
                    SelectedItemId = 0;
                    iconContext.IsChecked = false;
                    iconContext.IsButtonColorActive = true;
                }
                else
                {
                    if (SelectedItemId != 0)
                    {
                        // The previous selection is found by instance id in the icon list and
                        // unchecked, so at most one icon stays checked.
                        var lastSelection = equipmentInventory.IconDataList.FirstOrDefault(r => r.TargetData.InstanceID == SelectedItemId);
                        lastSelection.IsChecked = false;
                        lastSelection.IsButtonColorActive = true;
                        SelectedItemId = 0;
                    }

                    SelectedItemId = iconContext.TargetData.InstanceID;
                    iconContext.IsChecked = true;
                    iconContext.IsButtonColorActive = false;
                }

                // Raised after every short-press change, including a deselect.
                if (StatusChanged != null)
                    StatusChanged();
            }
            else
            {
                UiWinPopUpEquipDetail.Create(iconContext.TargetData);
            }
        }

        private bool itemCandidateFilter(ItemInstance itemInstance)
        {
            // A SelectedSlot of -1 would let every item pass. The constructor sets it from
            // slotIndex.
            if (SelectedSlot != -1)
            {
                HeroSpec thisHero = targetHeroData.HeroSpec;

                ItemSlotType[] heroEquipmentSlotTypeInfo = Inn.Base.Common.Constant.SharedConstants.HeroEquipmentSlotTypeInfo;
                ItemSlotType heroEquipmentSlotType = heroEquipmentSlotTypeInfo[SelectedSlot];
                ItemSubCategory requiredItemSubCategory = ItemSlotTypeHelper.ToSubCategory(heroEquipmentSlotType);

                ItemGenBaseSpec itemBaseSpec = itemInstance.BaseSpec;
                bool isSameSubCategoryToRequiredItemSubCategory = itemBaseSpec.ItemSubCategory == requiredItemSubCategory;
                // The item passes if either of its class fields is Common or matches the hero's
                // class. For example, UseClass2 equal to the hero's class is enough when the
                // subcategory matches.
                bool isClassTypeMatches =
                    itemBaseSpec.UseClass1 == ClassType.Common || itemBaseSpec.UseClass2 == ClassType.Common
                    || itemBaseSpec.UseClass1 == thisHero.HeroClassType ||
                    itemBaseSpec.UseClass2 == thisHero.HeroClassType;

                return isSameSubCategoryToRequiredItemSubCategory && isClassTypeMatches;
            }

            return true;
        }
    }
}
