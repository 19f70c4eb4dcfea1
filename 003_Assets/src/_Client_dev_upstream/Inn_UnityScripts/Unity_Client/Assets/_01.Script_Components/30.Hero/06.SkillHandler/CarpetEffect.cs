/*
 * Plays a skill's carpet effect from a coroutine on the game instance. After a creation delay, it
 * optionally shakes the camera and spawns a visual, then waits until the first hit time. It then
 * applies HitCount logical hits to the action target captured at construction, spread evenly over
 * the rest of the duration, and finally destroys the visual and clears the owner's CarpetActive
 * flag. Constructing the object starts the whole sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Log;


public class CarpetEffect {
    HeroActor ownerActor;
    HeroActor targetActor;

    CarpetEffectSpec carpetSpec;
    SkillSpec skillSpec;

    Vector3 effectPos;

    public CarpetEffect(HeroActor actor, SkillSpec skill) {
        carpetSpec = skill.CarpetEffectSpec;

        // A skill without a carpet spec leaves the other fields unset and starts no coroutine.
        if (null == carpetSpec)
            return;

        this.ownerActor = actor;
        this.targetActor = actor.ActionTargetActor;
        this.skillSpec = skill;

        effectPos = SkillRangeProcedure.GetCenterPos(actor, skill);
        effectPos.y += carpetSpec.OffSetY;

        GameInstance.Instance.StartCoroutine(CarpetEffectCoroutine());
    }

    IEnumerator CarpetEffectCoroutine () {
        ownerActor.CarpetActive = true;

        yield return new WaitForSeconds(carpetSpec.EffectCreationDelay);

        float duration = carpetSpec.CameraShakeDuration;
        if (duration > 0) {
            GameInstance.Instance.CameraManager.SetShaking(ScreenType.ScenarioDungeon, duration, carpetSpec.CameraShakeStrength);
        }

        GameObject effect = null;
        // An EffectName of "none", in any letter case, skips the visual.
        if(carpetSpec.EffectName != null && carpetSpec.EffectName.ToLower() != "none") {
            effect = EffectProcedure.CreateCarpetEffect(ownerActor, effectPos, carpetSpec);
        }

        CheckDebugSkillRange();

        yield return new WaitForSeconds(carpetSpec.FirstHitTime);

        CheckDebugSkillRange();

        int hitCount = carpetSpec.HitCount;
        // Hits are spread evenly: Duration 3, FirstHitTime 1 and HitCount 4 give 0.5 s between
        // hits. With HitCount 0 the loop body never runs.
        float period = (carpetSpec.Duration - carpetSpec.FirstHitTime) / hitCount;
        for (int i = 0; i < hitCount; ++i) {
            ownerActor.skillHandler.SkillLogicalHit.LogicalHitOnTarget(ownerActor, targetActor, skillSpec, false, true);

            CheckDebugSkillRange();

            yield return new WaitForSeconds(period);
        }

        if (null != effect) {
            UnityEngine.Object.Destroy(effect);
        }
        ownerActor.CarpetActive = false;
    }

    void CheckDebugSkillRange() {
    }
}
