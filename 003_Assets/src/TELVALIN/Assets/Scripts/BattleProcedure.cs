/*
 * Works out and applies battle damage and healing between heroes. It covers skill hits,
 * buff-driven damage, heal-over-time and damage-over-time ticks, life drain and reflection.
 * CalculateDamageTo is the main hit path: it runs CalculateDamageBySkill to build a DamageContext
 * (a damage value plus result flags), then ProcessDefender lowers HP and plays hit reactions, then
 * ProcessAttacker applies the defender's reflect ratio. Calculation methods raise the static
 * Damage or Healing events with the numbers they produce. Randomness comes from UnityEngine.Random
 * (the ±percent spread) and the game's RollDice100 and RandomGenerator.
 */
using hcg9u1hpome;
using LathGames.Scripts.BattleProcedure;
using System;
using UnityEngine;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;

public delegate void BattleProcedureDamageEventDelegate(HeroData attacker, HeroData defender, int damage);

public class BattleProcedure {

    /// <summary>
    /// Raised with attacker, defender and integer damage by the buff and skill calculations. For a
    /// reflect, it is raised again with the roles swapped.
    /// </summary>
    public static event BattleProcedureDamageEventDelegate Damage;
    /// <summary>
    /// Raised by both CalculateHealing overloads with the healing value cast to int, while the
    /// methods themselves return the float.
    /// </summary>
    public static event BattleProcedureDamageEventDelegate Healing;

    /// <summary>
    /// Heals ownerActor by value. If the owner's first debuff has a positive Heal fraction, the
    /// heal shrinks by it: value 100 with Heal 0.4 gives 60. The shown text is the value rounded
    /// half up, so 59.6 displays as 60.
    /// </summary>
    public static void HealOverTime(HeroActor ownerActor, HeroActor attacker, float value)
    {
        if (ownerActor != null && ownerActor.buffControl.DebuffList.Count > 0)
        {
            BuffInstance silence = ownerActor.buffControl.DebuffList[0];
            if (silence.buffSpec.Heal > 0)
            {
                value *= 1 - silence.buffSpec.Heal;
            }
        }

        HeroProcedure.ModifylHp(ownerActor.HeroData, value);
        DamageTextManager.Manager.CreateDamageText(ownerActor.HeroData, (int)(value + 0.5f), DamageTextManager.TextType.Heal);
    }

    /// <summary>
    /// Applies a flat damage tick to ownerActor. The attacker is used only for its position in the
    /// lethal hit reaction. Unlike the skill path, it raises no Damage event and rolls no evasion,
    /// crit or block.
    /// </summary>
    public static void DamageOverTime(HeroActor ownerActor, HeroActor attacker, float value)
    {
        HeroData attackerData = attacker.HeroData;
        HeroData heroData = ownerActor.HeroData;

        int finalDamage = (int)value;
        int lowestHP = heroData.Parameters.CurHP;
        // Projects the HP left after the shield absorbs the hit, clamped at 0. HP 50, shield 20
        // and damage 80 gives 0, so the owner is checked as dead and gets a powerful hit.
        int result = lowestHP + (int)ownerActor.GetShield() - finalDamage;
        if (result < 0) { result = 0; }

        HeroProcedure.DamageTo(heroData, finalDamage);


        if (result == 0) { ownerActor.CheckAsDead(); }
        ActorHitBox box = ownerActor.actionControl.boxConnector.HitBoxes[0];

        if (result <= 0)
            box.PowerfulHit(attacker.Position, false, true);
        else
            box.Hit(false);
 
        DamageTextManager.Manager.CreateDamageText(heroData, (int)(finalDamage), DamageTextManager.TextType.Normal);
    }

    /// <summary>
    /// Buff damage uses the same defence curve as skills plus a ±5 percent spread, with no evasion,
    /// crit or block. A null buffSpec returns 0 damage with no flags and no event. If the defender
    /// is out of battle, the context is flagged Ignored and no event is raised. A zero DamageValue
    /// still raises Damage with 0.
    /// </summary>
    public static DamageContext CalculateDamageByBuff(HeroData attacker, HeroData defender, Inn.Network.API.Definitions.Buff.BuffSpec buffSpec)
    {
        DamageContext Result = DamageContext.Create();

        if (buffSpec == null)
        {
            return Result;
        }

        if (!IsDefenderInBattle(defender))
        {
            Result.On(DamageContextType.Ignored);
            return Result;
        }

        if (buffSpec.DamageValue != 0)
        {
            float attackPower = attacker.Parameters.Attack(false, attacker.HeroType);
            float defencePower = defender.Parameters.Defence(false, attacker.HeroType);

            // Defence reduction ratio c = def/(def+4500). Defence 1500 gives c = 0.25, so 1000
            // attack times a multiplier of 1 deals 750 before the spread.
            float c = defencePower / (defencePower + 4500);
            float finalDamage = attackPower * ( 1- c) * buffSpec.DamageValue;

            Result.FinalDamageValue = AddPercentRandDamge((int)finalDamage, 5);
        }

        if (Damage != null)
        {
            Damage(attacker, defender, Result.FinalDamageValue);
        }

        return Result;
    }

    /// <summary>
    /// Builds the DamageContext for a skill or carpet hit without applying it. The branches are
    /// checked in order: petrified defender, attacker equal to GameInstance.Instance.User, zero
    /// base damage, then the normal evasion, super armor, defence, crit and block chain. After that
    /// come rounding, life drain, tutorial overrides, the Damage event and reflection.
    /// </summary>
    static DamageContext CalculateDamageBySkill(HeroData attacker, HeroData defender, SkillSpec skill, bool useCarpet)
    {
        DamageContext Result = DamageContext.Create();

        if (skill == null)
        {
            return Result;
        }

        if (!IsDefenderInBattle(defender))
        {
            Result.On(DamageContextType.Ignored);
            return Result;
        }

        float finalDamage;

        float damage = attacker.Parameters.Attack(false, attacker.HeroType);
        if (useCarpet)
            damage *= skill.CarpetEffectSpec.DamageValue;
        else
            damage *= skill.SkillDamageValue;

        // During PvP sudden death, skill damage is tripled before defence is applied.
        if (attacker.Actor.Status.IsPvP)
        {
            if (GameInstance.Instance.ArenaBattleDungeonController.SuddenDeathBegin)
            {
                damage *= 3.0f;
            }
        }

        if (defender.Actor.Is(UnusualCondition.Petrify))
        {
            // A petrified defender takes a fixed share of its max HP, set by the first debuff's
            // DamageSelf. This bypasses evasion, crit and block. Each hit counts toward the
            // debuff's Cycle, and once the count reaches it the debuff is ended, removed and the
            // counter reset.
            finalDamage = defender.Actor.HeroData.Parameters.MaxHP(false) * defender.Actor.buffControl.DebuffList[0].buffSpec.DamageSelf;

            defender.Actor.buffControl.petrifyHitCount++;

            if (defender.Actor.buffControl.DebuffList[0].buffSpec.Cycle == defender.Actor.buffControl.petrifyHitCount)
            {
                defender.Actor.buffControl.DebuffList[0].End(true);
                defender.Actor.buffControl.DebuffList.RemoveAt(0);
                defender.Actor.buffControl.petrifyHitCount = 0;
            }
        }
        else if (attacker == GameInstance.Instance.User)
        {
            finalDamage = GameInstance.Instance.PlayerData.AccountData.AccountLevel;
        }
        else if (damage == 0)
        {
            finalDamage = 0;
        }
        else
        {
            // Evasion returns at once with 0 damage, so no Damage event fires and
            // CalculateDamageTo skips ProcessDefender.
            if (IsAttackEvaded(attacker, defender, skill))
            {
                Result.On(DamageContextType.Evaded);

                defender.Actor.skillHandler.ShowSkillMiss();

                return Result;
            }

            if (defender.Actor.Status.IsSuperArmor)
            {
                var superArmorType = defender.Actor.CurrentSkillSpec.SuperArmorType;
                switch (superArmorType)
                {
                    // Defence or Both super armor makes the hit Ignored. Deflect is handled later
                    // in ProcessDefender, where it only stops knockback.
                    case SuperArmorType.Defence:
                    case SuperArmorType.Both:
                        Result.On(DamageContextType.Ignored);
                        return Result;
                }
            }

            float defencePower = defender.Parameters.Defence(false, attacker.HeroType);

            float c = defencePower / (defencePower + 4500);
            finalDamage = damage * (1 - c);

            if (IsCritical(attacker, defender))
            {
                Result.On(DamageContextType.Critical);
                // Crit and block can both apply. Each multiplies the already defence-reduced
                // value, so a 2.0 crit and a 0.3 block reduction turn 750 into 1050.
                finalDamage *= attacker.Parameters.CriticalDamage(false);
            }

            if (IsBlock(attacker, defender))
            {
                Result.On(DamageContextType.Blocked);
                finalDamage *= (1 - defender.Parameters.BlockReduceDamage(false));
            }
        }

        if (finalDamage != 0)
        {
            // Rounds half up, applies the ±5 percent spread, then enforces at least 1 damage for
            // any nonzero hit.
            Result.FinalDamageValue = (int)(finalDamage + 0.5f);
            Result.FinalDamageValue = AddPercentRandDamge(Result.FinalDamageValue, 5);
            if (Result.FinalDamageValue < 1) Result.FinalDamageValue = 1;

            // Each passive with DrainLife rolls separately against its Frequency, and one hit can
            // trigger several heals. 200 damage with DrainLife 0.1 heals the attacker 20 through
            // HealOverTime, which may shrink it further by the attacker's first debuff.
            for (int i = 0; i < attacker.HeroSkill.PassiveSkills.Count; i++)
            {
                PassiveSkillSpec passiveSkillSpec = attacker.HeroSkill.PassiveSkills[i];
                if (passiveSkillSpec.DrainLife > 0)
                {
                    double tempProb = GameInstance.Instance.RandomGenerator.NextDouble();
                    if (tempProb <= passiveSkillSpec.Frequency)
                    {
                        float treatment = Result.FinalDamageValue * passiveSkillSpec.DrainLife;
                        HealOverTime(attacker.Actor, attacker.Actor, treatment);
                    }
                }
            }
        }
        else
        {
            Result.FinalDamageValue = 0;
        }


        // PvE Tutorial logical override
        TutorialManager tutorialManager = GameInstance.Instance.TutorialManager;

        int currHp = defender.Parameters.CurHP;
        int maxHp = (int)defender.Parameters.MaxHP(false);
        // The intro boss hit takes the defender down to 20 percent of max HP: maxHp 1000 and
        // currHp 500 gives 300 damage. A defender already at or below that level takes 0.
        if (tutorialManager.IsIntroBossSkillLogicalHit)
        {
            int hp = (int)(maxHp * 0.2f);
            if (currHp > hp)
                Result.FinalDamageValue = currHp - hp;
            else
                Result.FinalDamageValue = 0;
        }

        // During the intro tutorial, a hit that would reach 0 HP on an enemy or the intro boss is
        // cancelled to 0, so it cannot die from it.
        if (tutorialManager.IsPlayingIntroBattleTutorial)
        {
            if (defender.FoeType == ActorFoeType.Enemy ||
                tutorialManager.IsIntroBossActor(defender.Actor))
            {
                if (currHp <= Result.FinalDamageValue)
                    Result.FinalDamageValue = 0;

            }
        }

        if (Damage != null)
        {
            Damage(attacker, defender, Result.FinalDamageValue);
        }

        // A Reflect buff sends ReflectDamage times the final damage back to the attacker as a
        // damage-over-time tick, with at least 1, even when the hit dealt 0. The Damage event is
        // then raised with the roles swapped.
        if (defender.Actor.Is( UnusualCondition.Reflect ) )
        {
            Inn.Network.API.Definitions.Buff.BuffSpec buff = defender.Actor.buffControl.BuffList.Find(x => x.buffSpec.ConditionType == UnusualCondition.Reflect).buffSpec;

            if (buff != null)
            {
                float resultDamage = Result.FinalDamageValue;

                float reflectDamage = buff.ReflectDamage * resultDamage;

                if (reflectDamage < 1.0f)
                    reflectDamage = 1.0f;

                if (attacker.Actor != null && defender.Actor != null)
                    DamageOverTime(attacker.Actor, defender.Actor, reflectDamage);

                if (Damage != null)
                {
                    Damage(defender, attacker, (int)reflectDamage);
                }
            }
        }

        return Result;
    }

    /// <summary>
    /// The defender counts as in battle only if both its containing level section and the actor
    /// itself are.
    /// </summary>
    static bool IsDefenderInBattle(HeroData defender)
    {
        return defender.Actor.ContainingLevel.Status.IsSectionInBattle && defender.Actor.Status.IsInBattle;
    }

    /// <summary>
    /// UnityEngine.Random.Range with int arguments excludes the upper bound, so percent 5 yields -5
    /// to 4. Damage 200 with -5 gives 190. Results are floored at 1 and rounded by Convert.ToInt32,
    /// which rounds halves to even.
    /// </summary>
    static int AddPercentRandDamge( int damage , int percent)
    {
        float randPercent = UnityEngine.Random.Range((int)-percent, (int)percent);
        float randDamage = damage * randPercent * 0.01f;
        float resultDamage = damage + randDamage;
        if (resultDamage <= 1) resultDamage = 1;
        return Convert.ToInt32(resultDamage);
    }

    /// <summary>
    /// Starts from the defender's level and shifts it by the level gap, clamped to ±4, with a
    /// minimum of 1. Attacker 10 against defender 3 gives a gap of 7, clamped to 4, so the result
    /// is 7.
    /// </summary>
    static int GetDefenderDefLevel(HeroData attacker, HeroData defender)
    {
        int result = defender.CurrentLevel;
        int levelGap = attacker.CurrentLevel - defender.CurrentLevel;
        if (levelGap > 4) levelGap = 4;
        else if (levelGap < -4) levelGap = -4;
        result += levelGap;

        if (result < 1) result = 1;
        return result;
    }
    /// <summary>
    /// Compares horizontal distance only. The y values are zeroed on the by-value Vector3 copies,
    /// so the caller's vectors are unchanged. A point exactly at range is outside.
    /// </summary>
    public static bool CheckInRange(Vector3 pivot, Vector3 dest, float range)
    {
        pivot.y = dest.y = 0;
        float diff = Vector3.SqrMagnitude(dest - pivot);
        return diff < range * range;
    }


    /// <summary>
    /// Only the attacker's main attack skill can be evaded. The accuracy-minus-dodge value, scaled
    /// to percent, is floored at 70, so the number passed to RollDice100 is never above 30.
    /// </summary>
    private static bool IsAttackEvaded(HeroData attacker, HeroData defender, SkillSpec skill)
    {
        if (attacker.FindMainAttackSkill() != skill)
        {
            return false;
        }

        float accuracy = attacker.Parameters.Accuracy(false);
        float dodge = defender.Parameters.Dodge(false);

        int evadeProb = Convert.ToInt32(Max(70f, (accuracy - dodge) * 100));
        return GameInstance.Instance.RollDice100(100 - evadeProb);
    }

    /// <summary>
    /// Crit chance is the critical stat as a percent, capped at 70.
    /// </summary>
    private static bool IsCritical(HeroData attacker, HeroData defender)
    {
        float critical = attacker.Parameters.Critical(false);
        int criticalProb = Convert.ToInt32(Min(70f, critical * 100));
        return GameInstance.Instance.RollDice100(criticalProb);
    }

    /// <summary>
    /// Block chance comes from the defender's block stat as a percent, capped at 70.
    /// </summary>
    private static bool IsBlock(HeroData attacker, HeroData defender)
    {
        float block = defender.Parameters.Block(false);
        int blockProb = Convert.ToInt32(Min(70f, block * 100));
        return GameInstance.Instance.RollDice100(blockProb);
    }

    /// <summary>
    /// Skill healing scales attack by SkillDamageValue. In PvP it is multiplied by 4.5, and halved
    /// again in sudden death, for a net 2.25. It is then shrunk by the defender's first debuff Heal
    /// fraction. The heal is not applied here.
    /// </summary>
    public static float CalculateHealing(HeroData attacker, HeroData defender, SkillSpec skill)
    {
        if (skill == null)
        {
            return 0;
        }

        float damage = attacker.Parameters.Attack(false, attacker.HeroType) * skill.SkillDamageValue;

        if (attacker.Actor != null && attacker.Actor.Status.IsPvP)
        {
            damage *= 4.5f;
            if (GameInstance.Instance.ArenaBattleDungeonController.SuddenDeathBegin)
            {
                damage *= 0.5f;
            }
        }

        if (defender.Actor != null && defender.Actor.buffControl.DebuffList.Count > 0)
        {
            BuffInstance silence = defender.Actor.buffControl.DebuffList[0];
            if (silence.buffSpec.Heal > 0)
            {
                damage *= 1 - silence.buffSpec.Heal;
            }
        }

        if (Healing != null)
        {
            Healing(attacker, defender, (int)damage);
        }

        return damage;
    }


    /// <summary>
    /// Buff healing is the defender's max HP times the buff's Heal fraction, halved in PvP sudden
    /// death. Unlike the skill overload, it does not check debuffs.
    /// </summary>
    public static float CalculateHealing(HeroData defender, Inn.Network.API.Definitions.Buff.BuffSpec buffSpec)
    {
        if (buffSpec == null)
        {
            return 0;
        }

        float damage = defender.Parameters.MaxHP(false) * buffSpec.Heal;
        if (defender.Actor.Status.IsPvP)
        {
            if (GameInstance.Instance.ArenaBattleDungeonController.SuddenDeathBegin)
            {
                damage *= 0.5f;
            }
        }

        if (Healing != null)
        {
            Healing(defender, defender, (int)damage);
        }

        return damage;
    }

    /// <summary>
    /// Entry point for a skill hit. An out-of-battle or unattached defender returns an Ignored
    /// context without calling the calculation. Evaded hits return before any HP change. Blocked
    /// hits show block text, then continue like any other result through ProcessDefender,
    /// ProcessAttacker and the battle info notification.
    /// </summary>
    public static DamageContext CalculateDamageTo(HeroActor attackerActor, HeroActor defenderActor, SkillSpec skill, bool useCarpet)
    {
        HeroData attacker = attackerActor.HeroData;
        HeroData defender = defenderActor.HeroData;

        if (defender == null || defender.Actor == null || defender.Actor.ContainingLevel == null || !defender.Actor.ContainingLevel.Status.IsSectionInBattle)
        {
            DamageContext Result = DamageContext.Create();
            Result.On(DamageContextType.Ignored);
            return Result;
        }

        DamageContext context = CalculateDamageBySkill(attacker, defender, skill, useCarpet);
        if (context.Is(DamageContextType.Evaded))
        {
            return context;
        }
        else if(context.Is(DamageContextType.Blocked))
        {
            DamageTextManager.Manager.CreateText(defender, DamageText.Type.TextBlock);
        }

        ProcessDefender(attacker, defender, skill, context);
        ProcessAttacker(attacker, defender, context.FinalDamageValue);

        EventProcedure.NotifyBattleInfo(attacker, BattleInfoType.Damage, context.FinalDamageValue);

        return context;
    }

    /// <summary>
    /// Applies the defender's reflect damage ratio to the attacker as an HP change, with a
    /// magnitude of at least 1. A ratio of 0 or less returns without changing HP. The shown text is
    /// positive: 300 damage with a 0.1 ratio changes HP by -30 and shows 30.
    /// </summary>
    private static void ProcessAttacker(HeroData attacker, HeroData defender, float finalDamage)
    {
        float reflectDamageRatio = defender.Parameters.ReflectDamageRatio(false);
        float realReflectDamage = 0;
        if (reflectDamageRatio > 0)
        {
            if (finalDamage * reflectDamageRatio < 1)
                realReflectDamage -= 1;
            else
                realReflectDamage -= finalDamage * reflectDamageRatio;
        }
        else
            return;

        if (realReflectDamage > 0)
        {

            HeroProcedure.ModifylHp(attacker, realReflectDamage);
            DamageTextManager.Manager.CreateDamageText(attacker, Convert.ToInt32(realReflectDamage), DamageTextManager.TextType.LifeDrained);
        }
        else
        {
            HeroProcedure.ModifylHp(attacker, realReflectDamage);
            DamageTextManager.Manager.CreateDamageText(attacker, Convert.ToInt32(-realReflectDamage), DamageTextManager.TextType.Normal);
        }
    }

    /// <summary>
    /// Applies a calculated hit to the defender. It projects the HP left after the shield, decides
    /// knockback (blocked by Deflect or Both super armor), then lowers HP, plays the hit reaction,
    /// checks death and shows damage text.
    /// </summary>
    static void ProcessDefender(HeroData attacker, HeroData defender, SkillSpec skill, DamageContext Result)
    {
        int lowestHP = defender.Parameters.CurHP;
        int result = lowestHP + (int)defender.Actor.GetShield() - Result.FinalDamageValue;
        if (result < 0) { result = 0; }

        ActorHitBox box = defender.Actor.actionControl.boxConnector.HitBoxes[0];

        bool SuperArmor = false;

        if (defender.Actor.CurrentSkillSpec != null)
        {
            var superArmorType = defender.Actor.CurrentSkillSpec.SuperArmorType;
            switch (superArmorType)
            {
                case SuperArmorType.Deflect:
                case SuperArmorType.Both:
                    SuperArmor = true;
                    break;
            }
        }
        bool isKnockback = !SuperArmor && KnockbackPointProcedure.CheckKnockback(skill.KnockBackPoint, defender);


        // An Ignored hit still knocks back when the knockback check passes, but deals no damage
        // and shows no text.
        if (Result.Is(DamageContextType.Ignored) && isKnockback)
        {
            box.PowerfulHit(attacker.Actor.Position, attacker.Actor.Status.IsUsingActiveSkill, false);
            return;
        }

        if (Result.FinalDamageValue == 0)
        {
            return;
        }


        // When the projected HP is 0, the first debuff is ended and removed before HP is reduced.
        if (result == 0 && defender.Actor.buffControl.DebuffList.Count != 0)
        {
            defender.Actor.buffControl.DebuffList[0].End(true);
            defender.Actor.buffControl.DebuffList.RemoveAt(0);
        }

        HeroProcedure.DamageTo(defender, Result.FinalDamageValue);

        // A lethal projected hit always uses the powerful hit reaction, even without knockback.
        if (isKnockback || result <= 0)
            box.PowerfulHit(attacker.Actor.Position, attacker.Actor.Status.IsUsingActiveSkill, true);
        else
            box.Hit(attacker.Actor.Status.IsUsingActiveSkill);

        if (result == 0)
        {
            defender.Actor.CheckAsDead();
        }

        if (Result.Is(DamageContextType.Critical))
        {
            DamageTextManager.Manager.CreateText(defender, DamageText.Type.TextCritical);
            DamageTextManager.Manager.CreateDamageText(defender, Result.FinalDamageValue, DamageTextManager.TextType.Critical);
        }
        else
        {
            DamageTextManager.Manager.CreateDamageText(defender, Result.FinalDamageValue, DamageTextManager.TextType.Normal);
        }
    }

    // Custom Small Functions
    static float Max(float a, float b)
    {
        if (a > b) return a;
        return b;
    }
    static float Min(float a, float b)
    {
        if (a < b) return a;
        return b;
    }

    // Local Classes
    public class DamageContext
    {
        public int FinalDamageValue;
        Flag<DamageContextType> DamageResult;

        static public DamageContext Create()
        {
            DamageContext Result = new DamageContext();
            return (Result);
        }
        private DamageContext()
        {
            this.FinalDamageValue = 0;
            this.DamageResult = new Flag<DamageContextType>();
        }
        public bool Or(DamageContextType type)
        {
            return this.DamageResult.Or(type);
        }
        public bool Is(DamageContextType type)
        {
            return this.DamageResult.Is(type);
        }
        public void On(DamageContextType type)
        {
            this.DamageResult.On(type);
        }
    }
}
