using UnityEngine;

/// <summary>
/// One step of a tactics action: TacticsActionProcessor starts it once, then ticks it each frame
/// until it returns Success or Failure. The tick runs the normal procedure, or the interrupt
/// handler while the context carries an interrupt flag.
/// </summary>
public abstract class ActionProcBase
{
	internal virtual void OnStateStart ( TacticsContext context )
	{
	}

	internal Return DoTick ( TacticsContext context )
	{
		switch (context.interruptFlag) {
		case TacticsContext.InterruptFlagType.EscapeToSafePosition:
			return DoTickEscapeToSafePositionInterruptHandler (context);
		}

		return DoTickNormal (context);
	}

	internal abstract Return DoTickNormal ( TacticsContext context );

	internal virtual Return DoTickEscapeToSafePositionInterruptHandler ( TacticsContext context )
	{
		return StopActorAndClearInterrupt (context);
	}

	/// <summary>
	/// Stops the actor where it stands and gives the way to the interrupting tactics.
	/// </summary>
	protected Return StopActorAndClearInterrupt ( TacticsContext context )
	{
		context.ClearInterrupt ();
		context.OwnerActor.moveControl.Stop ();

		return Return.Failure;
	}
}
