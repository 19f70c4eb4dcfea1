/*
 * Keeps a static table of named item filters, each pairing a display string with a predicate on an
 * item's sub-category, and lets an inventory filter controller register, remove or toggle one by
 * name. Initialize must run once before any lookup. The helper methods all resolve the name
 * through Get and hand the stored filter object to the controller, so every caller shares the same
 * instance.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using System.Linq;

namespace Assets._02.Scripts.UI2.Win.WinIventory.FilterControllers
{
    public class ItemFilterPreset
    {
        private static Dictionary<string, InventoryFilterAction<ItemInstance>> presetMap = new Dictionary<string, InventoryFilterAction<ItemInstance>>();

        /// <summary>
        /// Dictionary.Add throws on a key that is already present, so a second call to Initialize
        /// fails on "ArmorOnly".
        /// </summary>
        public static void Initialize()
        {
            presetMap.Add("ArmorOnly", new InventoryFilterAction<ItemInstance>(ConstString.ItemSubCategory_Armor,
                itemInstance => itemInstance.BaseSpec.ItemSubCategory == ItemSubCategory.Armor));
            presetMap.Add("WeaponOnly", new InventoryFilterAction<ItemInstance>(ConstString.ItemSubCategory_Weapon,
                itemInstance => itemInstance.BaseSpec.ItemSubCategory == ItemSubCategory.Weapon));
            presetMap.Add("AccessoryOnly", new InventoryFilterAction<ItemInstance>(ConstString.ItemSubCategory_Accessory,
                itemInstance => itemInstance.BaseSpec.ItemSubCategory == ItemSubCategory.Accessory));
        }

        public static InventoryFilterAction<ItemInstance> Get(string presetName)
        {
            // An unknown name throws KeyNotFoundException rather than returning null.
            return presetMap[presetName];
        }

        public static InventoryFilterAction<ItemInstance>[] GetAll()
        {
            return presetMap.Values.ToArray();
        }
    }

    public static class ItemFilterExtension
    {
        public static bool TryRegister(this InventoryFilterController<ItemInstance> controller, string presetName)
        {
            return controller.TryRegister(ItemFilterPreset.Get(presetName));
        }

        public static bool TryRemove(InventoryFilterController<ItemInstance> controller, string presetName)
        {
            return controller.TryRemove(ItemFilterPreset.Get(presetName));
        }

        public static void Toggle(InventoryFilterController<ItemInstance> controller, string presetName)
        {
            controller.Toggle(ItemFilterPreset.Get(presetName));
        }
    }
}
