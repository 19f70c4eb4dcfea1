using System.Collections;
using UnityEngine;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The moves that come with some skills while the hero attacks: a leap attack runs onto the target, a whirlwind
/// walks toward it. The hero stops at the target's body, or when the attack ends.
/// </summary>
public static class HeroActorSkillMoveHandlerProcedure
{
    private const float ReachedDistance = 0.05f;

    /// <summary>
    /// Starts the skill's move; false when the skill has none or the hero is already at its target.
    /// </summary>
    public static bool TryStartMoveHandler(HeroActor actor, SkillSpec skillSpec)
    {
        HeroActor target = actor.ActionTargetActor;
        if (target == null)
            return false;

        float distancePerSec;
        switch (skillSpec.SkillHandler)
        {
            case SkillHandler.LeapAttack:
                distancePerSec = actor.HeroActorSpec.RunSpeed;
                break;
            case SkillHandler.WhirlWind:
                distancePerSec = actor.HeroActorSpec.WalkSpeed;
                break;
            default:
                return false;
        }

        Vector3 toTarget = target.Position - actor.Position;
        toTarget.y = 0f;

        float moveDistance = toTarget.magnitude - (actor.HeroActorSpec.BodyRadius + target.HeroActorSpec.BodyRadius);
        if (moveDistance <= ReachedDistance)
            return false;

        Vector3 destination = actor.Position + toTarget.normalized * moveDistance;
        actor.moveControl.SetSkillMoveDirectTargetPosition(destination);
        actor.StartCoroutine(MoveWhileAttacking(actor, destination, distancePerSec));
        return true;
    }

    private static IEnumerator MoveWhileAttacking(HeroActor actor, Vector3 destination, float distancePerSec)
    {
        while (actor != null && actor.actorState.type == HeroActorStateType.Attack)
        {
            Vector3 rest = destination - actor.Position;
            rest.y = 0f;
            if (rest.magnitude <= ReachedDistance)
                yield break;

            actor.moveControl.Move(Time.deltaTime, distancePerSec * actor.CurrentActorSpeed, 1);
            yield return null;
        }
    }
}
