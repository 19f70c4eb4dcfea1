using UnityEngine;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Where a skill's range lies: around its target enemy, or SkillRangeDistance in front of the caster.
/// </summary>
public static class SkillRangeProcedure {

    public static Vector3 GetCenterPos(HeroActor actor, SkillSpec skill) {
        if (skill.SkillRangeTarget == SkillRangeTarget.TargetEnemy && actor.ActionTargetActor != null)
            return actor.ActionTargetActor.Position;

        Vector3 forward = actor.Forward;
        forward.y = 0f;
        return actor.Position + forward.normalized * skill.SkillRangeDistance;
    }

    /// <summary>
    /// How far from the caster the skill reaches.
    /// </summary>
    public static float GetMaxDistanceOfSkillRange(SkillSpec skill) {
        float rangeReach = 0f;

        if (skill.SkillRangeTarget == SkillRangeTarget.Self) {
            switch (skill.SkillRangeType) {
                case SkillRangeType.Circle: rangeReach = skill.SkillRangeDistance + skill.SkillRangeRadius; break;
                case SkillRangeType.Box:    rangeReach = skill.SkillRangeDistance + skill.SkillRangeY / 2f; break;
            }
        }

        return Mathf.Max(skill.SkillDistance, rangeReach);
    }
}
