/// <summary>
/// The "Action" part of a tactics statement. TacticsSpecLoader builds one through the static
/// Parse method of each TacticsAction* class; TacticsContext starts it and, when it runs,
/// executes it into the processor it ticks.
/// </summary>
public abstract class TacticsActionBase
{
	public virtual TacticsReturn Start(TacticsContext context)
	{
		return TacticsReturn.Running;
	}

	public abstract TacticsActionProcessor Execute(TacticsContext context);
}
