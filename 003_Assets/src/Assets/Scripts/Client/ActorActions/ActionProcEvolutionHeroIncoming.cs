/*
 * Moves an evolving hero in from a door. OnStateStart reveals the hero, builds a target from the
 * door's init point and the level's position and rotation, then starts a run. DoTickNormal waits
 * for arrival, then flags the evolution move as done and turns the hero to the level's yaw.
 */
using gartaVel.Engine;
using Inn.Core;
using System;
using UnityEngine;

public class ActionProcEvolutionHeroIncoming : ActionProcBase
{
    private int doorIndex;
    private Vector3 targetPosition;
    private float targetRotation;

    public ActionProcEvolutionHeroIncoming(TacticsContext context)
    {
        // Fixed to door 1, the second entry in EventInits.
        doorIndex = 1;
    }

    internal override void OnStateStart(TacticsContext context)
    {
        var door = context.OwnerActor.ContainingLevel.LvRendering.GetFeature<LevelFeatureBasicTwoState>(Inn.Network.API.Definitions.Types.LevelFeatureType.EventStatic);
        if (door == null)
        {
            Log.LoggerLT.Log("[EvolutionHeroIncoming] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return;
        }

        // With a missing feature or too few doors, the hero is neither revealed nor moved.
        if (doorIndex >= door.EventInits.Count)
        {
            Log.LoggerLT.Log("[EvolutionHeroIncoming] wrong door index (" + doorIndex + ")");
            return;
        }

        HeroProcedure.RevealHero(context.OwnerActor, context.OwnerActor.Position);
        targetPosition = door.EventInits[doorIndex].transform.position;
        // Keeps the init point's y and z but takes x from the level: an init point at (12, 0, 5)
        // with the level at x = 3 gives (3, 0, 5).
        targetPosition.x = context.OwnerActor.ContainingLevel.LvRendering.transform.position.x;
        targetRotation = context.OwnerActor.ContainingLevel.LvRendering.transform.rotation.eulerAngles.y;
        context.OwnerActor.moveControl.SetRunDirectTargetPosition(targetPosition);
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "EvolutionHeroIncoming";
        }

        if (context.OwnerActor.Position == targetPosition)
        {
            context.OwnerActor.Status.SetIsEvolutionMoveDone(true);
            context.OwnerActor.moveControl.ImmediateRotateAndStop(targetRotation);
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }

    /// <summary>
    /// Escape is ignored and the interrupt stays set, so the walk-in continues.
    /// </summary>
    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        return DoTickNormal(context);
    }
}
