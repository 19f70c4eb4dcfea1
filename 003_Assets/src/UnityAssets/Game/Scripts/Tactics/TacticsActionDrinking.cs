using System.Collections.Generic;

/// <summary>
/// "Drinking": the hero has a drink where it sits (its drinking motion, then seated).
/// </summary>
public class TacticsActionDrinking : TacticsActionBase
{
	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionDrinking();
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(ActionProcDrinking.Create());
	}
}
