/*
 * On a tap, speeds up the owner actor's animation, boosts the restaurant work and removes this
 * button. After WorkBoostEventDuration seconds, it ends the actor's boost.
 */
using System.Collections;

public class BoostCookingIndicator : ButtonIndicator
{
    [UnityEngine.HideInInspector]
    public HeroActor OwnerActor;

    protected override void OnClicked()
    {
        OwnerActor.SetAnimSpeed(ClientConstants.BoostAnimSpeed);
        RestaurantDataManager.BoostWork();
        // Started on the actor controller, so the timer does not depend on this indicator, which
        // is removed next.
        GameInstance.Instance.ActorController.StartCoroutine(DeactivateBoostWorking());
        Remove();
    }

    IEnumerator DeactivateBoostWorking()
    {
        var updateTerm = new UnityEngine.WaitForSeconds(ClientConstants.WorkBoostEventDuration);
        yield return updateTerm;
        OwnerActor.DeactiveBoostWork();
    }
}
