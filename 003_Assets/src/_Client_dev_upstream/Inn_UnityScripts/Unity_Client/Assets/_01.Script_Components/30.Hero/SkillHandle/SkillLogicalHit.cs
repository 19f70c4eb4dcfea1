/*
 * Applies a skill's hit to the opponents it reaches. LogicalHitOnTarget marks the intro boss
 * special skill once, then collects the targets in FindTargets. Each target goes to HitOne, which
 * gets the damage context from BattleProcedure.CalculateDamageTo. Hits that are not ignored or
 * evaded then create the hit effect and sound, apply the skill's buff and add aggro toward the
 * caster. GetOpponents and GetAllies pick the caster's sides by membership in FriendActors and are
 * shared with the heal and projectile skills.
 */
using UnityEngine;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using LathGames.Scripts.BattleProcedure;

/// <summary>
/// The hit of a skill on its targets: the damage (BattleProcedure), the hit effect and sound,
/// the skill's buff and the aggro on the attacker.
/// </summary>
public class SkillLogicalHit {

    public void LogicalHitOnTarget(HeroActor ownerActor, HeroActor targetActor, SkillSpec skill, bool createHitEffect) {
        LogicalHitOnTarget(ownerActor, targetActor, skill, createHitEffect, false);
    }

    public void LogicalHitOnTarget(HeroActor ownerActor, HeroActor targetActor, SkillSpec skill, bool createHitEffect, bool useCarpet) {
        if (ownerActor == null || skill == null || ownerActor.ContainingLevel == null)
            return;

        // the intro boss's first special skill leaves the party at a fifth of its HP (BattleProcedure), and the intro goes on
        TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;
        // The processed flag makes this happen only for the first such hit. It runs before targets
        // are found, so it happens even when no target is in range.
        if (!tutorialManager.IsIntroBattleBossSpecialSkillProcessed && tutorialManager.IsIntroBattleBossSpecialSkill(ownerActor, skill)) {
            tutorialManager.IsIntroBossSkillLogicalHit = true;
            tutorialManager.IsIntroBattleBossSpecialSkillProcessed = true;
            tutorialManager.CheckIntroBossSkillActivated = false;
        }

        List<HeroActor> targets = FindTargets(ownerActor, targetActor, skill);
        for (int i = 0; i < targets.Count; ++i) {
            HitOne(ownerActor, targets[i], skill, createHitEffect, useCarpet);
        }
    }

    private void HitOne(HeroActor ownerActor, HeroActor target, SkillSpec skill, bool createHitEffect, bool useCarpet) {
        BattleProcedure.DamageContext context = BattleProcedure.CalculateDamageTo(ownerActor, target, skill, useCarpet);
        // Ignored or evaded hits get no effect, no buff and no aggro.
        if (context.Is(DamageContextType.Ignored) || context.Is(DamageContextType.Evaded))
            return;

        if (createHitEffect) {
            // The critical flag of the damage context is passed so the effect can differ for
            // critical hits.
            ownerActor.skillHandler.CreateHitEffectAndSound(target, skill, context.Is(DamageContextType.Critical));
        }

        ownerActor.buffControl.TargetBuff(target, skill);

        // Aggro is added only to targets that have an aggro control.
        if (target.AggroPointControl != null) {
            target.AggroPointControl.Add(ownerActor, skill.AggroPoint);
        }
    }

    /// <summary>
    /// The living opponents the skill reaches: its target alone, or those in its range.
    /// </summary>
    private static List<HeroActor> FindTargets(HeroActor ownerActor, HeroActor targetActor, SkillSpec skill) {
        List<HeroActor> targets = new List<HeroActor>();

        // A radius of 0 or less hits only the given target, and only if it is alive; with a null
        // target the list is empty.
        if (skill.SkillRangeRadius <= 0f) {
            if (targetActor != null && targetActor.AmIAlive)
                targets.Add(targetActor);
            return targets;
        }

        // The area centres on the target only when the range target is TargetEnemy and a target
        // exists; otherwise it centres on the caster.
        Vector3 center = (targetActor != null && skill.SkillRangeTarget == SkillRangeTarget.TargetEnemy)
            ? targetActor.Position
            : ownerActor.Position;

        List<HeroActor> opponents = GetOpponents(ownerActor);
        for (int i = 0; i < opponents.Count; ++i) {
            HeroActor opponent = opponents[i];
            if (opponent.AmIAlive && BattleProcedure.CheckInRange(center, opponent.Position, skill.SkillRangeRadius))
                targets.Add(opponent);
        }

        return targets;
    }

    internal static List<HeroActor> GetOpponents(HeroActor ownerActor) {
        LevelData level = ownerActor.ContainingLevel;
        // A caster in FriendActors gets the enemy list. Any other caster gets the friend list,
        // even one in neither list. The level's own list is returned, not a copy.
        return level.FriendActors.Contains(ownerActor) ? level.EnemyActors : level.FriendActors;
    }

    internal static List<HeroActor> GetAllies(HeroActor ownerActor) {
        LevelData level = ownerActor.ContainingLevel;
        return level.FriendActors.Contains(ownerActor) ? level.FriendActors : level.EnemyActors;
    }
}
