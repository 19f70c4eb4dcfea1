/*
 * Loads passive skill rows from the SkillSpec_PassiveSkill spec into a two-level map, skill ID
 * then level. Two static helpers classify a row by the first positive stat it carries and read
 * that stat's value. StatNameLangSpecManager uses both helpers to build the display text of a
 * skill.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class PassiveSkillSpecManager
{
  /// <summary>
  /// The outer key is the skill ID and the inner key is the level; a later row with the same ID and
  /// level silently replaces the earlier one.
  /// </summary>
  private Dictionary<int, Dictionary<int, PassiveSkillSpec>> PassiveSkillSpecMap = new Dictionary<int, Dictionary<int, PassiveSkillSpec>>();

  public static PassiveSkillSpecManager Create()
  {
    PassiveSkillSpecManager passiveSkillSpecManager = new PassiveSkillSpecManager();
    passiveSkillSpecManager.Init();
    return passiveSkillSpecManager;
  }

  private void Init()
  {
    List<PassiveSkillSpec> allSpecList = new SpecLoader<PassiveSkillSpec>("SkillSpec_PassiveSkill").GetAllSpecList();
    for (int index = 0; index < allSpecList.Count; ++index)
    {
      PassiveSkillSpec passiveSkillSpec = allSpecList[index];
      // Creates the inner map the first time an ID appears.
      if (!this.PassiveSkillSpecMap.ContainsKey(passiveSkillSpec.ID))
        this.PassiveSkillSpecMap[passiveSkillSpec.ID] = new Dictionary<int, PassiveSkillSpec>();
      this.PassiveSkillSpecMap[passiveSkillSpec.ID][passiveSkillSpec.Level] = passiveSkillSpec;
    }
  }

  public Dictionary<int, PassiveSkillSpec> GetSpecsById(int id)
  {
    Dictionary<int, PassiveSkillSpec> dictionary = (Dictionary<int, PassiveSkillSpec>) null;
    // Returns the inner dictionary the manager itself holds, so a caller's changes alter what
    // later lookups see; an unknown ID gives null.
    if (this.PassiveSkillSpecMap.TryGetValue(id, out dictionary))
      return dictionary;
    return (Dictionary<int, PassiveSkillSpec>) null;
  }

  public PassiveSkillSpec GetSpecByIdAndLevel(int id, int level)
  {
    PassiveSkillSpec passiveSkillSpec = (PassiveSkillSpec) null;
    // Null for an unknown ID or for a level that ID doesn't have.
    if (this.PassiveSkillSpecMap.ContainsKey(id) && this.PassiveSkillSpecMap[id].TryGetValue(level, out passiveSkillSpec))
      return passiveSkillSpec;
    return (PassiveSkillSpec) null;
  }

  /// <summary>
  /// Checks stats in a fixed order and returns the type of the first positive one, so only one stat
  /// decides. Attack and M_Attack both positive give ParamAttack, and Attack 0.1 with M_Attack 0
  /// gives ParamPhysicalAttack. A row with Defense 0.05 and MaxHP 0.2 gives ParamPhysicalDefense,
  /// and its MaxHP is ignored. All values zero or negative give ParamUnknown.
  /// </summary>
  public static ParamType GetTypeOfSpec(PassiveSkillSpec spec)
  {
    if ((double) spec.Attack > 0.0)
    {
      if ((double) spec.M_Attack > 0.0)
        return ParamType.ParamAttack;
      return ParamType.ParamPhysicalAttack;
    }
    if ((double) spec.M_Attack > 0.0)
      return ParamType.ParamMagicalAttack;
    if ((double) spec.Defense > 0.0)
    {
      if ((double) spec.M_Defense > 0.0)
        return ParamType.ParamDefense;
      return ParamType.ParamPhysicalDefense;
    }
    if ((double) spec.M_Defense > 0.0)
      return ParamType.ParamMagicalDefense;
    if ((double) spec.CriticalRatio > 0.0)
      return ParamType.ParamCriticalRate;
    if ((double) spec.CriticalDamageRatio > 0.0)
      return ParamType.ParamCriticalDamageRate;
    if ((double) spec.CreateMana > 0.0)
      return ParamType.ParamManaRegen;
    if (spec.MaxMana > 0)
      return ParamType.ParamMaxMana;
    if ((double) spec.Accuracy > 0.0)
      return ParamType.ParamAccuracy;
    if ((double) spec.EvadeChance > 0.0)
      return ParamType.ParamEvasion;
    if ((double) spec.MaxHP > 0.0)
      return ParamType.ParamMaxHP;
    if ((double) spec.BlockChance > 0.0)
      return ParamType.ParamParry;
    if ((double) spec.DrainLife > 0.0)
      return ParamType.ParamDrainLife;
    if ((double) spec.HeroExp > 0.0)
      return ParamType.ParamHeroExp;
    if (spec.FindCount > 0)
      return ParamType.ParamFindCount;
    return ParamType.ParamUnknown;
  }

  /// <summary>
  /// Combined types read the physical field, so ParamAttack returns Attack even when M_Attack
  /// differs; ParamUnknown and any type not listed give 0.
  /// </summary>
  public static float GetMainValueOfSpec(PassiveSkillSpec spec, ParamType type)
  {
    switch (type)
    {
      case ParamType.ParamPhysicalAttack:
      case ParamType.ParamAttack:
        return spec.Attack;
      case ParamType.ParamMagicalAttack:
        return spec.M_Attack;
      case ParamType.ParamPhysicalDefense:
      case ParamType.ParamDefense:
        return spec.Defense;
      case ParamType.ParamMagicalDefense:
        return spec.M_Defense;
      case ParamType.ParamDrainLife:
        return spec.DrainLife;
      case ParamType.ParamMaxHP:
        return spec.MaxHP;
      case ParamType.ParamEvasion:
        return spec.EvadeChance;
      case ParamType.ParamCriticalRate:
        return spec.CriticalRatio;
      case ParamType.ParamCriticalDamageRate:
        return spec.CriticalDamageRatio;
      case ParamType.ParamAccuracy:
        return spec.Accuracy;
      case ParamType.ParamParry:
        return spec.BlockChance;
      case ParamType.ParamHeroExp:
        return spec.HeroExp;
      case ParamType.ParamManaRegen:
        return spec.CreateMana;
      case ParamType.ParamMaxMana:
        return (float) spec.MaxMana;
      case ParamType.ParamFindCount:
        return spec.FindCount;
      default:
        return 0.0f;
    }
  }
}
