/// <summary>
/// "Always": the condition that always holds, so its statement's action runs whenever its turn comes.
/// </summary>
public class TacticsConditionAlways : TacticsConditionBase
{
	public static TacticsConditionBase Parse(TacticsLexer lexer)
	{
		return new TacticsConditionAlways();
	}

	public override TacticsReturn Evaluate(TacticsContext context)
	{
		return TacticsReturn.Success;
	}
}
