using System.Collections.Generic;

/// <summary>
/// "EvolutionHeroIncoming": the hero to evolve comes in by the level's second event door to its place for the evolution.
/// </summary>
public class TacticsActionEvolutionHeroIncoming : TacticsActionBase
{
	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionEvolutionHeroIncoming();
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcEvolutionHeroIncoming(context));
	}
}
