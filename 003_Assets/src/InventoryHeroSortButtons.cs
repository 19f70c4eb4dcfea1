/*
 * Writes each hero sort button's label from the name of its sort type when the panel starts.
 */
using UnityEngine;

public class InventoryHeroSortButtons : InventorySortButtonsBase
{
    void Start()
    {
        for (int i = 0; i < ButtonLabels.Count; i++)
        {
            // Buttons without this component keep their current label text.
            var button = Buttons[i].GetComponent<InventoryHeroSortButton>();

            if (button != null)
            {
                var name = SortingTypeExtentions.ToString(button.SortingMethod);
                var label = ButtonLabels[i];
                label.text = name;
            }
        }
    }
}
