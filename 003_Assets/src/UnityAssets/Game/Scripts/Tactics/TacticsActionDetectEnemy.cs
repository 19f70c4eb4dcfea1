using System.Collections.Generic;

/// <summary>
/// "DetectEnemy": the actor waits until a live enemy is in its level; the statement then fails on to the next one.
/// </summary>
public class TacticsActionDetectEnemy : TacticsActionBase
{
	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionDetectEnemy();
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(ActionProcDetectEnemy.Create());
	}
}
