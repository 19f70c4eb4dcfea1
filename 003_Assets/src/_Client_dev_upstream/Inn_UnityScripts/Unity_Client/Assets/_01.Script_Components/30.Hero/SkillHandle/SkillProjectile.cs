/*
 * Runs projectile skills as coroutines on the caster, moving at 12 units per second. A straight
 * projectile homes on one target each frame and hits it on contact. A piercing projectile flies
 * along the caster's facing for the skill distance and hits each living opponent it touches once.
 * Both hand each hit to SkillLogicalHit.LogicalHitOnTarget and destroy their effect at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Projectile skills: a projectile flies straight from the caster, to its target (straight) or
/// through every opponent on its way up to the skill distance (piercing), and hits on contact.
/// </summary>
public class SkillProjectile {
    /// <summary>
    /// Units per second; at 60 frames per second one step is 0.2.
    /// </summary>
    private const float SpeedPerSec = 12f;

    public void ProcessStraightProjectile(HeroActor ownerActor) {
        SkillSpec skill = ownerActor.CurrentSkillSpec;
        HeroActor target = ownerActor.ActionTargetActor;
        if (skill == null || target == null)
            return;

        // The coroutine runs on the caster's own component, so its lifetime is tied to the
        // caster's.
        ownerActor.StartCoroutine(StraightProjectile(ownerActor, target, skill));
    }

    public void ProcessStraightPiercingProjectile(HeroActor ownerActor) {
        SkillSpec skill = ownerActor.CurrentSkillSpec;
        if (skill == null || ownerActor.ContainingLevel == null)
            return;

        ownerActor.StartCoroutine(PiercingProjectile(ownerActor, skill));
    }

    private static float CollisionRadius {
        get { return GameInstance.Instance.GlobalObjects.ProjectileCollisonRadius; }
    }

    private static GameObject CreateProjectileEffect(HeroActor ownerActor, SkillSpec skill) {
        GameObject effect = GameInstance.Instance.CommonEffectManager.GetEffect(skill.ProjectileEffect);
        if (effect != null) {
            effect.transform.position = ownerActor.Position;
            effect.transform.rotation = ownerActor.transform.rotation;
        }
        return effect;
    }

    private IEnumerator StraightProjectile(HeroActor ownerActor, HeroActor target, SkillSpec skill) {
        GameObject effect = CreateProjectileEffect(ownerActor, skill);
        Vector3 position = ownerActor.Position;

        // If the target dies or is gone before contact, the loop ends with no hit and the effect
        // is removed.
        while (target != null && target.AmIAlive) {
            Vector3 toTarget = target.Position - position;
            // Height is ignored and the direction is recomputed each frame, so the projectile
            // follows a moving target at the caster's height.
            toTarget.y = 0f;

            float step = SpeedPerSec * Time.deltaTime;
            // Comparing against the larger of the step and the radius stops a long step from
            // overshooting. With a radius of 0.5 and a step of 0.2, the hit lands at 0.5.
            if (toTarget.magnitude <= Mathf.Max(step, CollisionRadius)) {
                ownerActor.skillHandler.SkillLogicalHit.LogicalHitOnTarget(ownerActor, target, skill, true);
                break;
            }

            position += toTarget.normalized * step;
            if (effect != null)
                effect.transform.position = position;

            yield return null;
        }

        if (effect != null)
            Object.Destroy(effect);
    }

    private IEnumerator PiercingProjectile(HeroActor ownerActor, SkillSpec skill) {
        GameObject effect = CreateProjectileEffect(ownerActor, skill);
        Vector3 position = ownerActor.Position;
        // The flat direction is fixed at launch, so the projectile doesn't turn with the caster.
        Vector3 direction = ownerActor.Forward;
        direction.y = 0f;
        direction.Normalize();

        // A copy, so changes to the level's list during flight don't affect this loop; actors
        // added later aren't hit.
        List<HeroActor> opponents = new List<HeroActor>(SkillLogicalHit.GetOpponents(ownerActor));
        List<HeroActor> hit = new List<HeroActor>();

        float travelled = 0f;
        // With a SkillDistance of 6 the flight lasts about half a second. The last step may end
        // slightly beyond that distance.
        while (travelled < skill.SkillDistance) {
            float step = SpeedPerSec * Time.deltaTime;
            position += direction * step;
            travelled += step;

            if (effect != null)
                effect.transform.position = position;

            for (int i = 0; i < opponents.Count; ++i) {
                HeroActor opponent = opponents[i];
                // The hit list makes each opponent take at most one hit per projectile.
                if (opponent == null || !opponent.AmIAlive || hit.Contains(opponent))
                    continue;

                if (BattleProcedure.CheckInRange(position, opponent.Position, CollisionRadius)) {
                    hit.Add(opponent);
                    ownerActor.skillHandler.SkillLogicalHit.LogicalHitOnTarget(ownerActor, opponent, skill, true);
                }
            }

            yield return null;
        }

        if (effect != null)
            Object.Destroy(effect);
    }
}
