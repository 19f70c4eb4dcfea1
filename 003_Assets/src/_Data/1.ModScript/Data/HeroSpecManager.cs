/*
 * Loads a hero table and a personality table, both named by the caller. Init then prepares every
 * hero row: it rebuilds the skill name list and the two passive IDs, maps the row by unique name,
 * and sorts it into the all-heroes list, the ownable-friends list or the single user spec. The
 * evolution lookups search only FriendList for a row of the same set and grade one level up or
 * down.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public class HeroSpecManager
{
    public SpecLoader<HeroSpec> specManager;
    public SpecLoader<HeroPersonalitySpec> personalitySpecManager;

    /// <summary>
    /// Heroes (ActorType.Hero)
    /// </summary>
    public List<HeroSpec> HeroList = new List<HeroSpec>();

    /// <summary>
    /// Heroes a player can own (ActorFoeType.Friend)
    /// </summary>
    public List<HeroSpec> FriendList = new List<HeroSpec>();

    /// <summary>
    /// The user's own actor
    /// </summary>
    public HeroSpec UserSpec;

    private Dictionary<string, HeroSpec> heroMap = new Dictionary<string, HeroSpec>();

    public static HeroSpecManager Create(string specName, string personalitySpecName)
    {
        HeroSpecManager manager = new HeroSpecManager();
        manager.specManager = new SpecLoader<HeroSpec>(specName);
        manager.personalitySpecManager = new SpecLoader<HeroPersonalitySpec>(personalitySpecName);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];

            // Clearing first means the list holds only this row's skills, whatever it held before.
            spec.SkillSpecNames.Clear();
            AddSkillName(spec, spec.Skill1);
            AddSkillName(spec, spec.Skill2);
            AddSkillName(spec, spec.Skill3);
            AddSkillName(spec, spec.Skill4);
            AddSkillName(spec, spec.Skill5);
            AddSkillName(spec, spec.Skill6);
            AddSkillName(spec, spec.Skill7);
            AddSkillName(spec, spec.Skill8);
            AddSkillName(spec, spec.Skill9);
            AddSkillName(spec, spec.Skill10);

            // Unlike skill names, both passive IDs are added even when 0, so PassiveSkillIDs
            // always has exactly two entries.
            spec.PassiveSkillIDs.Clear();
            spec.PassiveSkillIDs.Add(spec.PassiveSkill1);
            spec.PassiveSkillIDs.Add(spec.PassiveSkill2);

            // A repeated UniqueName overwrites, so FindByName returns the later row.
            heroMap[spec.UniqueName] = spec;

            // The two checks are independent, so a Hero row that is also a Friend lands in both
            // lists.
            if (spec.ActorType == ActorType.Hero)
            {
                HeroList.Add(spec);
            }

            if (spec.BaseFoeType == ActorFoeType.Friend)
            {
                FriendList.Add(spec);
            }
            else if (spec.BaseFoeType == ActorFoeType.User)
            {
                // If several rows are User, the last one processed is kept; if there are none,
                // UserSpec stays null.
                UserSpec = spec;
            }
        }
    }

    private static void AddSkillName(HeroSpec spec, string skillName)
    {
        // Empty names and the literal "None" mean no skill; e.g. Skill1 "Slash", Skill2 "None" and
        // the rest empty give ["Slash"].
        if (string.IsNullOrEmpty(skillName) || skillName == "None")
        {
            return;
        }

        spec.SkillSpecNames.Add(skillName);
    }

    public HeroSpec FindByName(string uniqueName)
    {
        HeroSpec result = null;
        // The null check matters because Dictionary throws on a null key; null in gives null out.
        if (uniqueName != null)
        {
            heroMap.TryGetValue(uniqueName, out result);
        }

        return result;
    }

    /// <summary>
    /// The spec one evolution level above (same set and grade)
    /// </summary>
    public HeroSpec FindEvolvedByName(HeroSpec spec)
    {
        if (spec == null)
        {
            return null;
        }

        // Returns null when no friend row has the next evolution level in the same set and grade.
        return FriendList.Find(x => x.SetID == spec.SetID && x.Grade == spec.Grade && x.EvolutionLevel == spec.EvolutionLevel + 1);
    }

    public HeroSpec FindEvolvedByName(string uniqueName)
    {
        // An unknown or null name becomes null in FindByName, and that null goes on to return null
        // here.
        return FindEvolvedByName(FindByName(uniqueName));
    }

    /// <summary>
    /// The spec one evolution level below (same set and grade)
    /// </summary>
    public HeroSpec FindBeforeEvolution(HeroSpec spec)
    {
        if (spec == null)
        {
            return null;
        }

        // Mirrors FindEvolvedByName one level down; e.g. a level 2 spec finds the level 1 friend
        // of the same set and grade.
        return FriendList.Find(x => x.SetID == spec.SetID && x.Grade == spec.Grade && x.EvolutionLevel == spec.EvolutionLevel - 1);
    }
}
