using System.Collections.Generic;

/// <summary>
/// "MoveToDoorInitFromDoorMainDirect Walk|Run N": the hero comes in from the level's door N to the door's inner point.
/// </summary>
public class TacticsActionMoveToDoorInitFromDoorMainDirect : TacticsActionBase
{
	private MoveType moveType;
	private int doorIndex;

	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionMoveToDoorInitFromDoorMainDirect { moveType = lexer.NextEnum<MoveType>(), doorIndex = lexer.NextInt() };
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcMoveToDoorInitFromDoorMainDirect(context, moveType, doorIndex));
	}
}
