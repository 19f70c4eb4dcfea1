using System.Collections.Generic;

/// <summary>
/// "MercenaryBrokerOpenGate": the broker summons the dimension gate of a trade and holds it open (its summoning loop).
/// The trade event pauses the broker while it holds the gate and lets it sit again: no new summoning meanwhile.
/// </summary>
public class TacticsActionMercenaryBrokerOpenGate : TacticsActionBase
{
	public static TacticsActionBase Parse(Dictionary<string, int> labels, TacticsLexer lexer)
	{
		return new TacticsActionMercenaryBrokerOpenGate();
	}

	public override TacticsReturn Start(TacticsContext context)
	{
		return context.OwnerActor.Status.IsPaused ? TacticsReturn.Failed : TacticsReturn.Running;
	}

	public override TacticsActionProcessor Execute(TacticsContext context)
	{
		return new TacticsActionProcessor(new ActionProcMercenaryBrokerOpenGate());
	}
}
