using UnityEngine;

/// <summary>
/// Checks a window's conditions before its action: every active cost (CheckCost) under it must be affordable and every
/// other condition (ConditionBase: materials ...) must pass. Then the target's ConditionCheckSuccessHandler is called
/// (the checker's own object when a button names none); else the player is told what is missing.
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

        var conditions = GetComponentsInChildren<ConditionBase>();
        for (int i = 0; i < conditions.Length; i++)
        {
            if (conditions[i].CanPass() == false)
            {
                conditions[i].AfterFailure();
                return;
            }
        }

        (target ?? gameObject).SendMessage("ConditionCheckSuccessHandler");
    }
}
