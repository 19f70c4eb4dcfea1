using UnityEngine;

/// <summary>
/// Checks a window's conditions before its action: every active cost (CheckCost) under it must be affordable.
/// Then the target's ConditionCheckSuccessHandler is called; else the player is told which goods are missing.
/// </summary>
public class ConditionChecker : MonoBehaviour
{
    // A button's tap wired to the checker: the window it is on is the target.
    public void CheckConditions()
    {
        CheckConditions(gameObject);
    }

    public void CheckConditions(GameObject target)
    {
        var costs = GetComponentsInChildren<CheckCost>();
        for (int i = 0; i < costs.Length; i++)
        {
            if (costs[i].CanPass() == false)
            {
                UiProcedure.CreatePopUpNotEnoughCost(costs[i].CostType);
                return;
            }
        }

        target.SendMessage("ConditionCheckSuccessHandler");
    }
}
