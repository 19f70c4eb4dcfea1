using UnityEngine;
using Inn.Network.API.Definitions.Buff;

/// <summary>
/// A buff or debuff put on a hero: its stats, condition and shield last for the spec's duration,
/// with the damage of each cycle. HeroActorBuffControl updates it and ends it once expired.
/// </summary>
public class BuffInstance
{
    #region variable

    public BuffSpec buffSpec;

    private HeroActor attacker;
    private HeroActor owner;

    private float elapsedTime = 0f;
    private float cycleElapsedTime = 0f;
    private int stack = 1;
    private bool ended = false;

    #endregion

    #region function

    private BuffInstance(BuffSpec buffSpec, HeroActor attacker, HeroActor owner)
    {
        this.buffSpec = buffSpec;
        this.attacker = attacker;
        this.owner = owner;
    }

    public static BuffInstance Create(BuffSpec buffSpec, HeroActor attacker, HeroActor owner)
    {
        if (buffSpec == null || owner == null)
            return null;

        BuffInstance instance = new BuffInstance(buffSpec, attacker, owner);
        instance.Begin();
        return instance;
    }

    private void Begin()
    {
        ApplyStats(1f);

        ConditionProcedure.Add(owner, attacker, buffSpec);

        if (buffSpec.Shield > 0f)
        {
            owner.AddShield(this, buffSpec.Shield);
        }
    }

    public void Update(float deltaTime)
    {
        if (ended)
            return;

        elapsedTime += deltaTime;

        if (buffSpec.Cycle <= 0f)
            return;

        cycleElapsedTime += deltaTime;
        while (cycleElapsedTime >= buffSpec.Cycle && owner.AmIAlive)
        {
            cycleElapsedTime -= buffSpec.Cycle;
            OnCycle();
        }
    }

    private void OnCycle()
    {
        if (buffSpec.DamageValue > 0f)
        {
            BattleProcedure.DamageOverTime(owner, attacker, buffSpec.DamageValue * stack);
        }

        if (buffSpec.RelayBuffSpec != null)
        {
            owner.AddBuff(buffSpec.RelayBuffSpec, attacker);
        }
    }

    public bool IsExpire()
    {
        return elapsedTime >= buffSpec.Duration;
    }

    public float RemainTime()
    {
        return Mathf.Max(0f, buffSpec.Duration - elapsedTime);
    }

    /// <summary>
    /// The same buff again: one more stack (up to the spec's maximum) and the duration starts over.
    /// </summary>
    public void Overlap()
    {
        if (stack < buffSpec.MaxStack)
        {
            stack++;
            ApplyStats(1f);
        }

        elapsedTime = 0f;
    }

    /// <summary>
    /// Takes the buff off. A buff that ran its time (not forced off) deals its last damage and hands on to its next buff.
    /// </summary>
    public void End(bool forced)
    {
        if (ended)
            return;

        ended = true;

        ApplyStats(-stack);

        ConditionProcedure.Remove(owner, buffSpec.ConditionType);

        owner.RemoveShield(this);

        if (forced || !owner.AmIAlive)
            return;

        if (buffSpec.LastDamageValue > 0f)
        {
            BattleProcedure.DamageOverTime(owner, attacker, buffSpec.LastDamageValue * stack);
        }

        if (buffSpec.NextBuffSpec != null)
        {
            owner.AddBuff(buffSpec.NextBuffSpec, attacker);
        }
    }

    private void ApplyStats(float times)
    {
        if (owner.HeroData == null)
            return;

        foreach (var pair in buffSpec.AddBuffs)
        {
            owner.HeroData.Parameters.AddBuffSpecValue(buffSpec.BuffType, pair.Key, pair.Value * times);
        }

        foreach (var pair in buffSpec.MulBuffs)
        {
            owner.HeroData.Parameters.MulBuffSpecValue(buffSpec.BuffType, pair.Key, pair.Value * times);
        }
    }

    #endregion
}
