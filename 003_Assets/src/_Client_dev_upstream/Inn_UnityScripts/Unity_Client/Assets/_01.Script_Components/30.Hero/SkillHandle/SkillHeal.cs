/*
 * Heals the targets of the caster's current skill. FindTargets picks the targets by the skill's
 * target type from the caster's side of the level. Each target then gets the amount from
 * BattleProcedure.CalculateHealing and a heal number, and a hit effect if asked.
 */
using UnityEngine;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// A healing skill: heals the caster, the weakest ally or every ally in range.
/// </summary>
public class SkillHeal {

    public void Heal(HeroActor ownerActor, bool createHitEffect) {
        SkillSpec skill = ownerActor.CurrentSkillSpec;
        // Without a current skill or a containing level there is nothing to heal and no allies to
        // look up.
        if (skill == null || ownerActor.ContainingLevel == null)
            return;

        List<HeroActor> targets = FindTargets(ownerActor, skill);
        for (int i = 0; i < targets.Count; ++i) {
            HeroActor target = targets[i];

            float amount = BattleProcedure.CalculateHealing(ownerActor.HeroData, target.HeroData, skill);
            HeroProcedure.ModifylHp(target.HeroData, amount);
            // The shown number is rounded to the nearest whole: an amount of 12.5 displays as 13.
            DamageTextManager.Manager.CreateDamageText(target.HeroData, (int)(amount + 0.5f), DamageTextManager.TextType.Heal);

            if (createHitEffect) {
                ownerActor.skillHandler.CreateHitEffect(target, skill);
            }
        }
    }

    private static List<HeroActor> FindTargets(HeroActor ownerActor, SkillSpec skill) {
        List<HeroActor> targets = new List<HeroActor>();
        List<HeroActor> allies = SkillLogicalHit.GetAllies(ownerActor);

        switch (skill.SkillTarget) {
            // Self targets the caster without checking that it is alive.
            case SkillTargetType.Self:
                targets.Add(ownerActor);
                break;

            case SkillTargetType.PartyAll:
                for (int i = 0; i < allies.Count; ++i) {
                    // A range radius of 0 or less means no range limit, so every living ally is
                    // healed.
                    if (allies[i].AmIAlive && (skill.SkillRangeRadius <= 0f || BattleProcedure.CheckInRange(ownerActor.Position, allies[i].Position, skill.SkillRangeRadius)))
                        targets.Add(allies[i]);
                }
                break;

            default:
                // the living ally with the lowest HP ratio
                HeroActor weakest = null;
                float weakestRatio = float.MaxValue;
                for (int i = 0; i < allies.Count; ++i) {
                    if (!allies[i].AmIAlive)
                        continue;
                    // Max(1, MaxHP) keeps a MaxHP of 0 from dividing by zero. An ally at 30/120
                    // (0.25) is picked over one at 50/100 (0.5). On equal ratios the first in the
                    // list stays, because the test is strict.
                    float ratio = allies[i].HeroData.Parameters.CurHP / Mathf.Max(1f, allies[i].HeroData.Parameters.MaxHP(false));
                    if (ratio < weakestRatio) {
                        weakestRatio = ratio;
                        weakest = allies[i];
                    }
                }
                if (weakest != null)
                    targets.Add(weakest);
                break;
        }

        return targets;
    }
}
