/*
 * Plays a drinking motion as a shared action. Create hands out one lazily built instance,
 * OnStateStart starts the motion, and each tick reports Running until the actor's state shows that
 * drinking has ended.
 */
using UnityEngine;

public class ActionProcDrinking : ActionProcBase
{
    private ActionProcDrinking()
    { }

    /// <summary>
    /// One instance serves all actors; it has no per-actor fields, so all state lives in the
    /// context.
    /// </summary>
    private static ActionProcBase Instance = null;

    public static ActionProcBase Create()
    {
        if (Instance == null)
        {
            Instance = new ActionProcDrinking();
        }
        return Instance;
    }

    internal override void OnStateStart(TacticsContext context)
    {
        context.OwnerActor.actionControl.DrinkingMotionBegin();
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "Drinking:" + context.OwnerActor.actorState.DevGetStateString();
        }

        if (context.OwnerActor.actorState.IsDrinking())
        {
            return TacticsActionProcessor.Return.Running;
        }
        return TacticsActionProcessor.Return.Success;
    }

    /// <summary>
    /// Escape clears the interrupt but does not cut the drink short.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}
