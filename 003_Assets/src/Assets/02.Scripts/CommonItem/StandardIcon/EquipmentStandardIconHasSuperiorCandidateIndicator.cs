/*
 * Marks an equipment icon when the inventory holds another equipment item with the same main value
 * type, a strictly higher main value and an overlapping use class. EnableMark sets a flag that
 * stays set and evaluates at once. TryShow always hides the mark first, so each call re-evaluates
 * against the current inventory and the icon's current target item.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class EquipmentStandardIconHasSuperiorCandidateIndicator : MonoBehaviour
{
    public GameObject SuperiorMark;
    public StandardIconHandler BaseIcon;
    private bool showMark = false;

    public void EnableMark()
    {
        showMark = true;
        TryShow();
    }

    public void TryShow()
    {
        Hide();
        
        if (!showMark)
            return;

        var targetItem = BaseIcon.EquipmentIconControl.TargetItem;

        if(targetItem == null)
            return;
        
        if(HasSuperiorCandidate(targetItem))
            SuperiorMark.SetActive(true);
    }

    public void Hide()
    {
        SuperiorMark.SetActive(false);
    }

    private bool HasSuperiorCandidate(ItemInstance item)
    {
        List<ItemInstance> candidates = GameInstance.Instance.PlayerData.InventoryData.EquipItemList;

        foreach (var candidate in candidates)
        {
            if (!IsSameClassEquipable(candidate, item))
                continue;

            // The comparison is strictly greater: an item at 120 beats one at 100, while an equal
            // 100 does not, so the target's own inventory entry never triggers the mark.
            if (candidate.BaseSpec.MainValueType == item.BaseSpec.MainValueType &&
                candidate.MainValue > item.MainValue)
                return true;
        }

        return false;
    }

    private bool IsSameClassEquipable(ItemInstance candidate, ItemInstance item)
    {
        var candidateUseClass1 = candidate.BaseSpec.UseClass1;
        var candidateUseClass2 = candidate.BaseSpec.UseClass2;
        
        // The candidate's first use class is compared with both of the item's use classes; its
        // second use class is compared too, unless it is CL0006.
        if (candidateUseClass1 == item.BaseSpec.UseClass1 || candidateUseClass1 == item.BaseSpec.UseClass2)
            return true;
        if (candidateUseClass2 != ClassType.CL0006)
        {
            if (candidateUseClass2 == item.BaseSpec.UseClass1 || candidateUseClass2 == item.BaseSpec.UseClass2)
                return true;
        }

        return false;
    }
}
