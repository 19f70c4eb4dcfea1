/*
 * On click, sets the owner's animation speed to 10, boosts alchemy work and removes the indicator.
 * After 30 s, a coroutine on ActorController calls the owner's DeactiveBoostWork.
 */
using System.Collections;

public class BoostAlchemyIndicator : ButtonIndicator
{
    [UnityEngine.HideInInspector]
    public HeroActor OwnerActor;

    protected override void OnClicked()
    {
        OwnerActor.SetAnimSpeed(10f);
        AlchemyDataManager.BoostWork();
        GameInstance.Instance.ActorController.StartCoroutine(DeactivateBoostWorking());
        Remove();
    }

    IEnumerator DeactivateBoostWorking()
    {
        var updateTerm = new UnityEngine.WaitForSeconds(30f);
        yield return updateTerm;
        OwnerActor.DeactiveBoostWork();
    }
}
