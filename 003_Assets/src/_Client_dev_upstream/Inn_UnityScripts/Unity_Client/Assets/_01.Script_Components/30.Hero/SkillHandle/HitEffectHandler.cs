/*
 * Spawns hit visuals for an owning hero's current skill and finds where on a target they belong.
 * Nothing is spawned when the owner's level is hidden or the skill's hit effect starts from a
 * projectile. Trail effects also get a TrailingEffect that follows the target's first hit box.
 */
using UnityEngine;
using Inn.Network.API.Definitions.Spec;

public class HitEffectHandler {
    private HeroActor ownerActor;

    public HitEffectHandler(HeroActor actor) {
        ownerActor = actor;
    }

    public void AddSkillHitEffect(HeroActor targetHero, Vector3 hitPosition) {
        GameObject effectObject = null;

        if (ownerActor.IsContainingLevelVisible == false) {
            return;
        }

        if (ownerActor.CurrentSkillSpec.EffectHitStartType
            == EffectHitStartType.Projectile) {
            return;
        }

        effectObject = EffectProcedure.CreateSkillHitEffectObject(ownerActor);

        if (effectObject == null) {
            return;
        }

        if (ownerActor.CurrentSkillSpec.EffectHitType == SkillHitEffectType.Trail) {
            var targetObject = targetHero.actionControl.boxConnector.HitBoxes[0].gameObject;

            var trailingEffect = effectObject.AddComponent<TrailingEffect>();
            trailingEffect.Init(targetObject);
        }

        EffectProcedure.AdjustEffectHeight(ownerActor, effectObject, hitPosition);
    }

    public Vector3 GetHitPosition(HeroActor targetHero) {
        Vector3 result = Vector3.zero;

        if (ownerActor == null
            || ownerActor.CurrentSkillSpec.EffectHitType
                != SkillHitEffectType.CenterAlignedHitting
        ) {
            var targetObject = targetHero.actionControl.boxConnector.HitBoxes[0].gameObject;
            result = targetObject.transform.position;
        } else {
            // Center-aligned hits land on the target's body surface facing the attacker: a target
            // at the origin, an attacker at (4,0,0) and BodyRadius 0.5 give (0.5,0,0).
            Vector3 dirVec = (ownerActor.Position - targetHero.Position).normalized;
            result = targetHero.Position + dirVec * targetHero.HeroActorSpec.BodyRadius;
        }

        return result;
    }
}
