using Inn.Network.API.Definitions.Types;
using UnityEngine;

// Shows a cost and whether the player can pay it: the amount turns red when the player has too little.
public class CheckCost : MonoBehaviour
{
    public CostType CostType = CostType.Gold;
    public UILabel AmountLabel;

    private Color normalColor;
    private int amount;

    void Awake()
    {
        normalColor = AmountLabel.color;
    }

    public void SetAmount(int amount)
    {
        this.amount = amount;
        AmountLabel.text = amount.ToString("#,##0");
        AmountLabel.color = CanPass() ? normalColor : Color.red;
    }

    public bool CanPass()
    {
        return AccountProcedure.CanPay(CostType, amount);
    }
}
