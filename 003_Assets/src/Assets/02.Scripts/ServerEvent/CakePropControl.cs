/*
 * Spawns the "Cake_01" prop in a hero's right event hand and later flags it for destruction. Only
 * the last created cake is held, so RemoveCake needs a prior CreateCake.
 */
using UnityEngine;

public class CakePropControl
{
    private PropActor cake;

    public void CreateCake(HeroActor heroActor)
    {
        PropActorSpec defaultPropSpec = GameInstance.Instance.PropActorSpec.FindByName("Cake_01");

        cake = GameInstance.Instance.ActorController.CreateProp(defaultPropSpec.UniqueName);
        cake.PropActorSpec = defaultPropSpec;
        GameObject parent_HandR = heroActor.actionControl.boxConnector.EventHandSwap_R;
        // The cake is placed at the hand object's current position and rotation, inside the hero's
        // level.
        cake.Init(parent_HandR, parent_HandR.transform.position, parent_HandR.transform.eulerAngles, heroActor.ContainingLevel);
    }

    public void RemoveCake()
    {
        cake.destroySelf = true;
    }
}
