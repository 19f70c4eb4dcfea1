using System.Collections.Generic;

/// <summary>
/// "GenuineFusion Left|Right": the hero appears at that side's point of the level's fusion spot, waits for the other
/// hero and goes to its main point for the fusion (a skill enhance).
/// </summary>
public class TacticsActionGenuineFusion : TacticsActionBase
{
	private FusionType fusionType;

	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionGenuineFusion { fusionType = lexer.NextEnum<FusionType>() };
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcGenuineFusion(context, fusionType));
	}
}
