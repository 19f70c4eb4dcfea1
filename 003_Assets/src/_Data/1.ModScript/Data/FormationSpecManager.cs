/*
 * Create loads the formation table, and Init prepares every row before any lookup: a five-entry
 * list of position numbers, a list of its nonzero passive skill IDs, and an entry in a map keyed
 * by UniqueID. Find reads that map, and GetFormationPosition reads the position list Init built.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// Formations: where the heroes of a party stand, and the formation's passive skills.
/// </summary>
public class FormationSpecManager
{
    private SpecLoader<FormationSpec> specManager;
    private Dictionary<int, FormationSpec> formationMap = new Dictionary<int, FormationSpec>();

    public static FormationSpecManager Create()
    {
        FormationSpecManager manager = new FormationSpecManager();
        manager.specManager = new SpecLoader<FormationSpec>(SharedConstants.SpecName_FormationSpec);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];
            // Always five entries in slot order, zeros included, so slot index 0 to 4 maps
            // straight to a list index.
            spec.PositionNumbers = new List<int> { spec.PositionNumber1, spec.PositionNumber2, spec.PositionNumber3, spec.PositionNumber4, spec.PositionNumber5 };

            spec.PassiveSkillIDs = new List<int>();
            // A passive of 0 is left out; with both at 0 the list is empty.
            if (spec.Passive1 != 0)
            {
                spec.PassiveSkillIDs.Add(spec.Passive1);
            }
            if (spec.Passive2 != 0)
            {
                spec.PassiveSkillIDs.Add(spec.Passive2);
            }

            // A repeated UniqueID overwrites, so the later row is the one Find returns.
            formationMap[spec.UniqueID] = spec;
        }
    }

    public FormationSpec Find(int uniqueID)
    {
        FormationSpec spec = null;
        formationMap.TryGetValue(uniqueID, out spec);
        return spec;
    }

    /// <summary>
    /// The position number (1-based) of a formation's slot
    /// </summary>
    public int GetFormationPosition(FormationSpec spec, int slotIndex)
    {
        // Bad input gives 0 instead of throwing; e.g. slotIndex 5 on the five-entry list returns
        // 0.
        if (spec == null || slotIndex < 0 || slotIndex >= spec.PositionNumbers.Count)
        {
            return 0;
        }

        return spec.PositionNumbers[slotIndex];
    }
}
