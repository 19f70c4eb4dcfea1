/*
 * Shows the main value of an equipment icon's item while a sort type is set; with no sort type
 * (MAX) or no item, the group is hidden.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Shows on an equipment icon the value the list is sorted by.
public class EquipmentSortTargetPointLabelControl : MonoBehaviour
{
    public GameObject SortTargetGroup;
    public UILabel SortTargetPointLabel;
    public StandardIconHandler BaseIcon;

    private ParamType sortType = ParamType.MAX;

    public void SetSortType(ParamType type)
    {
        sortType = type;
    }

    public void Show()
    {
        var targetItem = BaseIcon.EquipmentIconControl.TargetItem;

        if (sortType == ParamType.MAX || targetItem == null)
        {
            Hide();
            return;
        }

        SortTargetGroup.SetActive(true);
        // The int cast drops any fraction, so 12.7 would show as 12.
        SortTargetPointLabel.text = ((int)targetItem.MainValue).ToString();
    }

    public void Hide()
    {
        SortTargetGroup.SetActive(false);
    }
}
