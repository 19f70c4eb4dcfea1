/*
 * Loads buff specs and copies their stat columns into each spec's MulBuffs, keyed by ParamType. It
 * then registers the specs by UniqueName and links each buff to its next and relay buffs by name.
 * Create sets the loader before Init. ConnectBuff runs only after every spec is registered, so a
 * link can point to a row that appears later in the table. FindMainValue picks one number per buff
 * for display.
 */
using System.Collections.Generic;
using Inn.Network.API.Definitions.Buff;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using gartaVel.Engine.Log;

public class BuffSpecManager
{
    public SpecLoader<BuffSpec> specManager;
    /// <summary>
    /// Keyed by UniqueName. Add fills it, and Find and ConnectBuff read it.
    /// </summary>
    Dictionary<string, BuffSpec> dictionary = new Dictionary<string, BuffSpec>();

    public static BuffSpecManager Create()
    {
        var manager = new BuffSpecManager();
        manager.specManager = new SpecLoader<BuffSpec>("BuffSpec_Data");
        manager.Init();

        return manager;
    }

    void Init()
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];
            // Fifteen stat columns are added for each spec, zero values included, each under its
            // own ParamType.
            SetBuffStats(spec, ParamType.Attack, spec.Attack);
            SetBuffStats(spec, ParamType.Defence, spec.Defence);
            SetBuffStats(spec, ParamType.MagicalAttack, spec.MagicalAttack);
            SetBuffStats(spec, ParamType.MagicalDefence, spec.MagicalDefence);
            SetBuffStats(spec, ParamType.Critical, spec.Critical);
            SetBuffStats(spec, ParamType.CriticalDamageRatio, spec.CriticalDmgRatio);
            SetBuffStats(spec, ParamType.Dodge, spec.Dodge);
            SetBuffStats(spec, ParamType.Hit, spec.Hit);
            SetBuffStats(spec, ParamType.BlockChance, spec.BlockChance);
            SetBuffStats(spec, ParamType.ReduceDamage, spec.ReduceDamage);
            SetBuffStats(spec, ParamType.ManaGain, spec.ManaGain);
            SetBuffStats(spec, ParamType.KnockBack, spec.KnockBack);
            SetBuffStats(spec, ParamType.ReflectDamage, spec.ReflectDamage);
            SetBuffStats(spec, ParamType.Drain, spec.Drain);
            SetBuffStats(spec, ParamType.Heal, spec.Heal);
            this.Add(spec);
        }

        ConnectBuff();
    }

    public void Add(BuffSpec buffSpec)
    {
        // A repeated UniqueName is only logged. The first spec keeps the name and the later one is
        // dropped, even though its MulBuffs were already filled.
        if (dictionary.ContainsKey(buffSpec.UniqueName))
        {
            LoggerLT.Log("버프스펙에 유니크 네임이 겹칩니다. 수정해야합니다.");
        }
        else
        {
            dictionary.Add(buffSpec.UniqueName, buffSpec);
        }
    }

    void SetBuffStats(BuffSpec spec, ParamType type, float value)
    {
        spec.MulBuffs.Add(type, value);
    }

    public BuffSpec Find(string buffName)
    {
        BuffSpec result = null;
        // On a miss, result stays null. The name is logged and null is returned, so callers must
        // check the result.
        dictionary.TryGetValue(buffName, out result);
        if (result == null)
        {
            LoggerLT.Log(buffName + "을 찾을 수 없습니다.");
        }

        return result;
    }

    void ConnectBuff()
    {
        foreach (KeyValuePair<string, BuffSpec> n in dictionary)
        {
            // The literal "None" means there is no link. Any other name that Find cannot resolve
            // logs an error, and the link field is set to null.
            if (n.Value.NextBuff != "None")
            {
                var buff = this.Find(n.Value.NextBuff);
                if (buff == null)
                {
                    LoggerLT.Error("네스트 버프를 못찾았습니다.");
                }
                n.Value.NextBuffSpec = buff;
            }

            if (n.Value.RelayBuff != "None")
            {
                var buff = this.Find(n.Value.RelayBuff);
                if (buff == null)
                {
                    LoggerLT.Error("릴레이 버프를 못찾았습니다.");
                }
                n.Value.RelayBuffSpec = buff;
            }
        }
    }

    // 메인밸류값을 찾음, UI 최적화용.
    public float FindMainValue(BuffSpec spec)
    {
        // Checks fields in a fixed order and returns the first positive one. Ratio fields are
        // scaled by 100, so DamageValue 0 and MagicalDamageValue 0.25 give 25. Heal 0.1 wins over
        // Attack 0.3 because Heal is checked earlier.
        if (spec.DamageValue > 0)
            return spec.DamageValue * 100;

        if (spec.MagicalDamageValue > 0)
            return spec.MagicalDamageValue * 100;

        if (spec.DamageSelf > 0)
            return spec.DamageSelf * 100;

        if (spec.Heal > 0)
            return spec.Heal * 100;

        if (spec.Drain > 0)
            return spec.Drain * 100;

        if (spec.CutHP > 0)
            return spec.CutHP * 100;

        if (spec.Critical > 0)
            return spec.Critical * 100;

        if (spec.CriticalDmgRatio > 0)
            return spec.CriticalDmgRatio * 100;

        if (spec.AnimationSpeed > 0)
            return spec.AnimationSpeed * 100;

        if (spec.Attack > 0)
            return spec.Attack * 100;

        if (spec.Defence > 0)
            return spec.Defence * 100;

        if (spec.MagicalAttack > 0)
            return spec.MagicalAttack * 100;

        if (spec.MagicalDefence > 0)
            return spec.MagicalDefence * 100;

        if (spec.Dodge > 0)
            return spec.Dodge * 100;

        if (spec.Hit > 0)
            return spec.Hit * 100;

        if (spec.BlockChance > 0)
            return spec.BlockChance * 100;

        // Shield and ManaGain are returned unscaled, unlike the other fields.
        if (spec.Shield > 0)
            return spec.Shield;

        if (spec.ReduceDamage > 0)
            return spec.ReduceDamage * 100;

        if (spec.ReflectDamage > 0)
            return spec.ReflectDamage * 100;

        if (spec.ManaGain > 0)
            return spec.ManaGain;

        if (spec.KnockBack > 0)
            return spec.KnockBack * 100;

        // Returns zero when no listed field is positive.
        return 0;
    }
}
