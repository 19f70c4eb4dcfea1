/*
 * Writes each equipment sort button's label from the name of its sort type when the panel starts.
 */
using UnityEngine;

public class InventoryEquipSortButtons : InventorySortButtonsBase
{
    // Use this for initialization
    void Start()
    {
        // The loop runs over ButtonLabels, so Buttons needs at least as many entries. Buttons
        // without the component keep their text.
        for (int i = 0; i < ButtonLabels.Count; i++)
        {
            var button = Buttons[i].GetComponent<InventoryEquipSortButton>();

            if(button != null)
            {
                string name = SortingTypeExtentions.ToString(button.SortingMethod);
                var label = ButtonLabels[i];
                label.text = name;
            }
        }
    }
}
