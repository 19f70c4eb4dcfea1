/*
 * Holds one hero's active skills by name and passive skills by ID, each matched to the spec for
 * the current skill level. Without server skill info the set is built from the hero spec at level
 * 1. With server skill info, the listed names and IDs are looked up at SkillLevel. GenSkillInfo
 * turns the current keys back into a SkillInfo, which is how copies of a hero get the same skills.
 */
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using gartaVel.Engine.Log;
using System.Linq;
using System.Collections.Generic;

public class HeroSkill
{
  private Dictionary<string, SkillSpec> activeSkills = new Dictionary<string, SkillSpec>();
  private Dictionary<int, PassiveSkillSpec> passiveSkills = new Dictionary<int, PassiveSkillSpec>();

  public HeroSkill(HeroSpec spec, SkillInfo skillInfo)
  {
    if (skillInfo == null)
      this.InitFromSpec(spec);
    else
      this.InitFromInfo(skillInfo);
  }

  public int SkillLevel { get; private set; }

  public void ResetSkill(SkillInfo skillInfo)
  {
    this.InitFromInfo(skillInfo);
  }

  /// <summary>
  /// Active skills come from the spec's name list, skipping null names, all at level 1. Passive
  /// skills depend on evolution level: level 2 or 3 adds only the first passive ID, and level 4 or
  /// higher adds the first two.
  /// </summary>
  private void InitFromSpec(HeroSpec spec)
  {
    this.activeSkills.Clear();
    this.SkillLevel = 1;
    List<string> skillSpecNames = spec.SkillSpecNames;
    for (int index = 0; index < skillSpecNames.Count; ++index)
    {
      string key = skillSpecNames[index];
      if (key != null)
      {
        SkillSpec skillSpec = GameInstance.Instance.SkillSpec.FindByNameAndLevel(key, 1);
        this.activeSkills[key] = skillSpec;
      }
    }
    this.passiveSkills.Clear();
    if (spec.EvolutionLevel >= 2)
    {
      int passiveSkillId = spec.PassiveSkillIDs[0];
      PassiveSkillSpec passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveSkillId, 1);
      if (passiveSkillSpec != null)
        this.passiveSkills[passiveSkillId] = passiveSkillSpec;
    }
    if (spec.EvolutionLevel < 4)
      return;
    int passiveSkillId1 = spec.PassiveSkillIDs[1];
    PassiveSkillSpec passiveSkillSpec1 = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveSkillId1, 1);
    if (passiveSkillSpec1 == null)
      return;
    this.passiveSkills[passiveSkillId1] = passiveSkillSpec1;
  }

  /// <summary>
  /// Both dictionaries are cleared and refilled, so ResetSkill replaces the whole set and does not
  /// merge into it.
  /// </summary>
  private void InitFromInfo(SkillInfo info)
  {
    this.SkillLevel = info.SkillLevel;
    this.InitActiveSkillsFromInfo(info);
    this.InitPassiveSkillsFromInfo(info);
  }

  private void InitActiveSkillsFromInfo(SkillInfo info)
  {
    this.activeSkills.Clear();
    List<string> activeSkillNames = info.ActiveSkillNames;
    for (int index = 0; index < activeSkillNames.Count; ++index)
    {
      string name = activeSkillNames[index];
      SkillSpec skillSpec = GameInstance.Instance.SkillSpec.FindByNameAndLevel(name, this.SkillLevel);
      // A missing spec is only logged. The name is still stored with a null value, so ActiveSkills
      // can contain nulls.
      if (skillSpec == null)
        LoggerLT.Error("No Such Skill : " + name + ", level: " + (object) this.SkillLevel);
      this.activeSkills[name] = skillSpec;
    }
  }

  private void InitPassiveSkillsFromInfo(SkillInfo info)
  {
    this.passiveSkills.Clear();
    List<int> list = info.PassiveSkillIDs.ToList<int>();
    for (int index = 0; index < list.Count; ++index)
    {
      int num = list[index];
      PassiveSkillSpec specByIdAndLevel = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(num, this.SkillLevel);
      // As with active skills, an unknown ID is logged but still kept with a null spec.
      if (specByIdAndLevel == null)
        LoggerLT.Error("No Such Passive Skill : " + (object) num + ", level: " + (object) this.SkillLevel);
      this.passiveSkills[num] = specByIdAndLevel;
    }
  }

  /// <summary>
  /// Indexes the dictionary directly, so an unknown name throws a KeyNotFoundException instead of
  /// returning null.
  /// </summary>
  public SkillSpec ActiveSkill(string skillName)
  {
    return this.activeSkills[skillName];
  }

  public PassiveSkillSpec PassiveSkill(int id)
  {
    return this.passiveSkills[id];
  }

  public List<SkillSpec> ActiveSkills
  {
    get
    {
      return this.activeSkills.Values.ToList<SkillSpec>();
    }
  }

  public List<PassiveSkillSpec> PassiveSkills
  {
    get
    {
      return this.passiveSkills.Values.ToList<PassiveSkillSpec>();
    }
  }

  /// <summary>
  /// Only the level and the keys are written, not the specs. Rebuilding from this info looks every
  /// skill up again at SkillLevel, so stored null specs get another lookup.
  /// </summary>
  public SkillInfo GenSkillInfo()
  {
    SkillInfo skillInfo = new SkillInfo();
    skillInfo.SkillLevel = this.SkillLevel;
    skillInfo.ActiveSkillNames = new List<string>();
    List<string> list1 = this.activeSkills.Keys.ToList<string>();
    for (int index = 0; index < list1.Count; ++index)
    {
      string str = list1[index];
      skillInfo.ActiveSkillNames.Add(str);
    }
    skillInfo.PassiveSkillIDs = new List<int>();
    List<int> list2 = this.passiveSkills.Keys.ToList<int>();
    for (int index = 0; index < list2.Count; ++index)
    {
      int num = list2[index];
      skillInfo.PassiveSkillIDs.Add(num);
    }
    return skillInfo;
  }

  public bool IsMaxLevel
  {
    get
    {
      if (this.SkillLevel >= 5)
        return true;
      return false;
    }
  }
}
