/*
 * On a tap, speeds up the owner actor's animation and boosts the floor reinforce of the floor
 * whose labor party holds the actor's hero. It then removes this button and ends the actor's boost
 * after WorkBoostEventDuration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using Assets._02.Scripts.InnCustomizing.FloorReinforces;

public class BoostFloorReinforceIndicator : ButtonIndicator
{
    [UnityEngine.HideInInspector]
    public HeroActor OwnerActor;

    protected override void OnClicked()
    {
        OwnerActor.SetAnimSpeed(ClientConstants.BoostAnimSpeed);
        long levelID;
        // If no party holds the hero, only the animation speed and the timer take effect.
        if (TryFindReinforcingLevel(out levelID))
        {
            FloorReinforce.BoostWork(levelID);
        }
        GameInstance.Instance.ActorController.StartCoroutine(DeactivateBoostWorking());
        Remove();
    }

    // The floor whose reinforce party the actor works in.
    bool TryFindReinforcingLevel(out long levelID)
    {
        var parties = GameInstance.Instance.PlayerData.AccountData.FloorReinforceLaborParties;
        if (parties != null)
        {
            // Parties are keyed by floor level ID, and the first party that contains the hero
            // gives the ID.
            foreach (KeyValuePair<long, HeroLaborEventParty> each in parties)
            {
                if (each.Value.Party.Contains(OwnerActor.HeroData))
                {
                    levelID = each.Key;
                    return true;
                }
            }
        }

        // The out value must be set on every path; 0 has no meaning when false is returned.
        levelID = 0;
        return false;
    }

    IEnumerator DeactivateBoostWorking()
    {
        var updateTerm = new UnityEngine.WaitForSeconds(ClientConstants.WorkBoostEventDuration);
        yield return updateTerm;
        OwnerActor.DeactiveBoostWork();
    }
}
