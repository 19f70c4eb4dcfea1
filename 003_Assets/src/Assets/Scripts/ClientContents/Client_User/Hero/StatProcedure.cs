using Inn.Network.API.Definitions.Types;
using UnityEngine;

/// <summary>
/// Heroes' stats: the stat an item's main value raises, the stat's name, and keeping a hero's state within its stats.
/// </summary>
public static class StatProcedure
{
    /// <summary>
    /// The stat an item's main value adds to; ParamType.Max when it adds to no stat
    /// </summary>
    public static ParamType ConvertToParamType(this ItemMainValueType mainValueType)
    {
        switch (mainValueType)
        {
            case ItemMainValueType.Attack:
            case ItemMainValueType.PhysicalAtk:
                return ParamType.PhysicalAtk;
            case ItemMainValueType.MagicalAtk:
                return ParamType.MagicalAtk;
            case ItemMainValueType.Defence:
            case ItemMainValueType.PhysicalAC:
                return ParamType.PhysicalAC;
            case ItemMainValueType.MagicalAC:
                return ParamType.MagicalAC;
            case ItemMainValueType.MaxHP:
            case ItemMainValueType.HP:
                return ParamType.HP;
            case ItemMainValueType.BlockChance:
            case ItemMainValueType.Block:
                return ParamType.Block;
            case ItemMainValueType.EvadeChance:
            case ItemMainValueType.Dodge:
                return ParamType.Dodge;
            case ItemMainValueType.CriticalRatio:
            case ItemMainValueType.Critical:
                return ParamType.Critical;
            case ItemMainValueType.CriticalDamageRatio:
            case ItemMainValueType.CriticalDmg:
                return ParamType.CriticalDmg;
            case ItemMainValueType.Accuracy:
                return ParamType.Hit;
            case ItemMainValueType.Regen:
                return ParamType.Regeneration;
            case ItemMainValueType.UseSkill:
                return ParamType.UseSkill;
            case ItemMainValueType.BP:
                return ParamType.BattlePower;
            default:
                return ParamType.Max;
        }
    }

    /// <summary>
    /// The stat's name in the account's language (empty for no stat)
    /// </summary>
    public static string ConvertParamTypeToUiNameString(ParamType paramType)
    {
        var statNames = GameInstance.Instance.StatNameSpec;
        if (statNames.Contains(paramType) == false)
        {
            return string.Empty;
        }

        return statNames.FindByType(paramType);
    }

    /// <summary>
    /// After the hero's level, equipment or battle mode changed: its current HP stays within its max HP
    /// </summary>
    public static void Refresh(HeroData heroData)
    {
        int maxHP = (int)heroData.Parameters.MaxHP(false);
        heroData.Parameters.CurHP = Mathf.Clamp(heroData.Parameters.CurHP, 0, maxHP);
    }
}
