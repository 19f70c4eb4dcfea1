/*
 * On Start, each label takes the display text of the hero filter type on the button at the same
 * index. Buttons without that component keep their label text.
 */
using UnityEngine;
public class InventoryHeroFilterButtons : InventoryFilterButtonsBase
{
  
    void Start()
    {
        for(int i = 0;i < ButtonLabels.Count;i++)
        {
            var filter = Buttons[i].GetComponent<InventoryHeroFilterButton>();
            if (filter != null)
            {
                string MethodTypeName = FilteringTypeExtentions.ToString(filter.FilteringMethod);
                UILabel label = ButtonLabels[i];
                label.text = MethodTypeName;
            }
        }
    }
}
