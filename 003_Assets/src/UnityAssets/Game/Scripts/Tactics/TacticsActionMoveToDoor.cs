using System.Collections.Generic;

/// <summary>
/// "MoveToDoor Walk|Run N": the hero goes out by the level's door N (its inner point, then its main point).
/// </summary>
public class TacticsActionMoveToDoor : TacticsActionBase
{
	private MoveType moveType;
	private int doorIndex;

	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionMoveToDoor { moveType = lexer.NextEnum<MoveType>(), doorIndex = lexer.NextInt() };
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcMoveToDoor(context, moveType, doorIndex));
	}
}
