/*
 * Loads a skill table named by the caller, plus the carpet effect table. Each skill's buff and
 * carpet effect names are resolved into spec references, and the skill is filed in a two-level map
 * by name and then level. FindByNameAndLevel reads that map and returns null on any miss. The buff
 * lookups use GameInstance.Instance.BuffSpecManager, so that manager must exist before Create
 * runs.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;

public class SkillSpecManager
{
    public SpecLoader<SkillSpec> specManager;

    private Dictionary<string, Dictionary<int, SkillSpec>> skillMap = new Dictionary<string, Dictionary<int, SkillSpec>>();
    private Dictionary<string, CarpetEffectSpec> carpetEffectMap = new Dictionary<string, CarpetEffectSpec>();

    public static SkillSpecManager Create(string specName)
    {
        SkillSpecManager manager = new SkillSpecManager();
        manager.specManager = new SpecLoader<SkillSpec>(specName);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        // Carpet effects are indexed first because the skill loop below resolves names against
        // this map.
        var carpetEffects = new SpecLoader<CarpetEffectSpec>("SkillSpec_CarpetEffect").GetAllSpecList();
        for (int i = 0; i < carpetEffects.Count; i++)
        {
            carpetEffectMap[carpetEffects[i].UniqueName] = carpetEffects[i];
        }

        var buffSpecManager = GameInstance.Instance.BuffSpecManager;
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];

            // An empty name or "None" leaves the reference as the spec already had it.
            if (IsNamed(spec.TargetBuffName))
            {
                spec.TargetBuffSpec = buffSpecManager.Find(spec.TargetBuffName);
            }

            if (IsNamed(spec.CancelBuffName))
            {
                spec.CancelBuff = buffSpecManager.Find(spec.CancelBuffName);
            }

            if (IsNamed(spec.CarpetEffect))
            {
                // When the name is not in the map, TryGetValue sets CarpetEffectSpec to null
                // through its out parameter.
                carpetEffectMap.TryGetValue(spec.CarpetEffect, out spec.CarpetEffectSpec);
            }

            Dictionary<int, SkillSpec> levels;
            // Each skill name gets one inner map the first time it appears; e.g. rows (Fireball,
            // 1) and (Fireball, 2) share one inner map with keys 1 and 2.
            if (skillMap.TryGetValue(spec.SkillName, out levels) == false)
            {
                levels = new Dictionary<int, SkillSpec>();
                skillMap.Add(spec.SkillName, levels);
            }

            // A repeated name and level pair overwrites, so the later row wins.
            levels[spec.Level] = spec;
        }
    }

    private static bool IsNamed(string name)
    {
        return string.IsNullOrEmpty(name) == false && name != "None";
    }

    public SkillSpec FindByNameAndLevel(string skillName, int level)
    {
        Dictionary<int, SkillSpec> levels;
        SkillSpec result = null;
        // Null names are checked first because Dictionary throws on a null key; an unknown name or
        // level returns null.
        if (skillName != null && skillMap.TryGetValue(skillName, out levels))
        {
            levels.TryGetValue(level, out result);
        }

        return result;
    }
}
