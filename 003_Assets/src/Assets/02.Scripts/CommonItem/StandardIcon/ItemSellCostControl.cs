/*
 * Shows the total sell price of an item stack: a price of 1500 with 3 stacked gives 4500, shown as
 * "4,500" with group separators.
 */
using UnityEngine;

public class ItemSellCostControl : MonoBehaviour
{
    public GameObject SellCostGroup;
    public UILabel SellCostLabel;

    public void SetSellCost(ItemInstance item)
    {
        var sellCost = item.SellPrice * item.StackCount;
        SellCostGroup.SetActive(true);
        SellCostLabel.text = sellCost.ToString("#,##0");
    }

    public void ClearSellCost()
    {
        SellCostGroup.SetActive(false);
    }
}
