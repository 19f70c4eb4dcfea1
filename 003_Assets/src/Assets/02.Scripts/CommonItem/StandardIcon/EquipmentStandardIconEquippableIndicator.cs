/*
 * Shows an equippable marker on an equipment slot icon when the player's inventory holds an item
 * of the slot's sub-category that the target hero's class can use. ShowEquippableItemIndicator
 * stores the slot and hero and sets the flag that SetIndicator checks. SetIndicator can only turn
 * the marker on, so RemoveIndicator (also run in Awake) is what turns it off.
 */
using System.Linq;
using Assets._02.Scripts.HeroManagement;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class EquipmentStandardIconEquippableIndicator : MonoBehaviour
{
    public GameObject Indicator;
    private ItemSlotType slotType;
    private HeroSpec targetHeroSpec;
    public StandardIconHandler BaseIcon;
    private bool showEquippableIndicator;

    /// <summary>
    /// The check runs at once only while the base icon is cleared; otherwise the stored slot and
    /// hero wait for a later SetIndicator call.
    /// </summary>
    public void ShowEquippableItemIndicator(ItemSlotType type, HeroSpec heroSpec)
    {
        showEquippableIndicator = true;
        slotType = type;
        targetHeroSpec = heroSpec;
        if (BaseIcon.IsCleared())
            SetIndicator();
    }

    private void Awake()
    {
        RemoveIndicator();
    }

    public void SetIndicator()
    {
        if (!showEquippableIndicator)
            return;

        var subCategory = ItemSlotTypeHelper.ToSubCategory(slotType);

        // Only the first inventory item that matches both the sub-category and the hero's class is
        // examined below.
        var candidate = GameInstance.Instance.PlayerData.InventoryData.EquipItemList.FirstOrDefault(x =>
        {
            if(x.BaseSpec.ItemSubCategory != subCategory)
                return false;

            var equippableList = EquippableClassProcedure.GetEquippableClassTypes(x);

            if (equippableList.Contains(targetHeroSpec.HeroClassType))
                return true;
            
            return false;
        });

        if (candidate != null)
        {
            // That first match must also list CL0000 or the hero's class as one of its two use
            // classes, or the marker stays off.
            if (candidate.BaseSpec.UseClass1 == ClassType.CL0000
                || candidate.BaseSpec.UseClass2 == ClassType.CL0000
                || targetHeroSpec.HeroClassType == candidate.BaseSpec.UseClass1
                || targetHeroSpec.HeroClassType == candidate.BaseSpec.UseClass2)
            {
                Indicator.SetActive(true);
            }
        }
    }

    public void RemoveIndicator()
    {
        Indicator.SetActive(false);
    }
}
