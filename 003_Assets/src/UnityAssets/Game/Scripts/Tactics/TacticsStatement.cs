/// <summary>
/// Pairs a condition with the action that runs when the condition passes.
/// </summary>
public class TacticsStatement
{
	public TacticsConditionBase Condition;
	public TacticsActionBase Action;

	public TacticsStatement(TacticsConditionBase cond, TacticsActionBase act)
	{
		this.Condition = cond;
		this.Action = act;
	}
}
