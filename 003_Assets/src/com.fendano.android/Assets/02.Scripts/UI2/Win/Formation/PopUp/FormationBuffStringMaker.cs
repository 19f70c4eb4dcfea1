using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// The text of a formation's buffs: one line per passive skill of the formation at its level.
/// </summary>
public static class FormationBuffStringMaker
{
    public static string GetFormationBuffString(FormationSpec spec)
    {
        var lines = new List<string>();
        for (int i = 0; i < spec.PassiveSkillIDs.Count; i++)
        {
            var passiveSkillSpec = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(spec.PassiveSkillIDs[i], spec.Lv);
            if (passiveSkillSpec != null)
            {
                lines.Add(GameInstance.Instance.StatNameSpec.GetStringOfPassiveSkill(passiveSkillSpec, true));
            }
        }

        return string.Join("\n", lines.ToArray());
    }
}
