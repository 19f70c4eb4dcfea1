/*
 * Keeps the actor in its idle motion until its actor state stops being idle, then succeeds. An
 * escape interrupt ends it with Failure.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class ActionProcIdle : ActionProcBase
{
    private ActionProcIdle()
    {
        // singleton
    }

    /// <summary>
    /// Every call to Create returns this one instance, so the class must hold no per-actor state;
    /// all data comes from the context passed to each call.
    /// </summary>
    private static ActionProcBase Instance = null;
    public static ActionProcBase Create()
    {
        if (Instance == null)
        {
            Instance = new ActionProcIdle();
        }
        return Instance;
    }

    internal override void OnStateStart(TacticsContext context)
    {
        // Runs on each start, even though the object is shared, so every actor that enters idle
        // begins the idle motion.
        context.OwnerActor.actionControl.IdleMotionBegin();
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "Idle:" + context.OwnerActor.actorState.DevGetStateString();
        }

        if (context.OwnerActor.actorState.IsIdle())
        {
            return TacticsActionProcessor.Return.Running;
        }

        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return TacticsActionProcessor.Return.Failure;
    }
}
