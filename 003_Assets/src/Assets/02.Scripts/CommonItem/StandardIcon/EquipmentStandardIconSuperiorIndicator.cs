/*
 * Marks an equipment icon as better than a stored comparison item. EnableSuperiorMark only records
 * the comparison item and the flag, so TryShow must be called afterwards to show the mark.
 */
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class EquipmentStandardIconSuperiorIndicator : MonoBehaviour
{
    public GameObject SuperiorMark;
    public StandardIconHandler BaseIcon;
    private ItemInstance comparisonTarget;
    private bool showMark = false;

    public void EnableSuperiorMark(ItemInstance comparisonTarget)
    {
        this.comparisonTarget = comparisonTarget;
        showMark = true;
    }

    public void TryShow()
    {
        Hide();
        
        if (!showMark)
            return;

        var targetItem = BaseIcon.EquipmentIconControl.TargetItem;

        if(targetItem == null)
            return;
        
        // With no comparison item the mark always shows; otherwise && binds before ||, so it needs
        // a higher main value of the same type, e.g. 150 against 140.
        if (comparisonTarget == null || 
            targetItem.MainValue > comparisonTarget.MainValue && targetItem.BaseSpec.MainValueType == comparisonTarget.BaseSpec.MainValueType) 
            SuperiorMark.SetActive(true); 
    }

    public void Hide()
    {
        SuperiorMark.SetActive(false);
    }
}
