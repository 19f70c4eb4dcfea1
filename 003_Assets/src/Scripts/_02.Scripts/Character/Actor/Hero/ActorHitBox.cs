using UnityEngine;

/// <summary>
/// A hit box of a hero actor's model: a hit on it starts the actor's hit or knock-down action.
/// </summary>
public class ActorHitBox : MonoBehaviour
{
    private HeroActor Owner
    {
        get { return GetComponentInParent<HeroActor>(); }
    }

    public void Hit(bool byActiveSkill)
    {
        Owner.actionControl.StartHit(byActiveSkill);
    }

    public void PowerfulHit(Vector3 attackerPosition, bool byActiveSkill, bool byKilled)
    {
        Owner.actionControl.StartPowerfullyHit(attackerPosition, byActiveSkill, byKilled);
    }
}
