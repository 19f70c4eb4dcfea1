using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;

/// <summary>
/// "Attack": the actor picks a skill that is ready, goes within its range of the target and uses it.
/// </summary>
public class TacticsActionAttack : TacticsActionBase
{
	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionAttack();
	}

	public override TacticsReturn Start(TacticsContext context)
	{
		HeroActor owner = context.OwnerActor;
		context.SelectedSkill = null;

		List<SkillSpec> skills = owner.HeroData.HeroSkill.ActiveSkills;
		for (int i = 0; i < skills.Count; ++i)
		{
			if (skills[i] != null && owner.Status.IsSkillCoolDowned(skills[i]))
			{
				context.SelectedSkill = skills[i];
				break;
			}
		}

		if (context.SelectedSkill == null || owner.ActionTargetActor == null)
			return TacticsReturn.Failed;

		return TacticsReturn.Running;
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcBase[] { ActionProcMoveToTarget.Create(), new ActionProcUseSkill() });
	}
}
