/*
 * Walks or runs a hero in a straight line to one door slot of the level's door feature and reports
 * success on arrival. OnStateStart resolves the slot and issues the move once. DoTickNormal only
 * polls the actor's position. If OnStateStart could not set a target, because the feature was
 * missing or the door index was out of range, every tick fails.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using logger = gartaVel.Engine.Log;

public class ActionProcGachaHeroIncoming : ActionProcBase
{
    private Vector3 targetPosition;
    private MoveType moveType;

    private int doorIndex;
    /// <summary>
    /// Stays false when OnStateStart returns early, which makes every tick return Failure.
    /// </summary>
    private bool isTargetPositionInitialized;

    public ActionProcGachaHeroIncoming(TacticsContext context, MoveType mType, int doorIndex)
    {
        moveType = mType;
        this.doorIndex = doorIndex;
    }

    internal override void OnStateStart(TacticsContext context)
    {
        LevelFeatureBasicTwoState doorFeature = context.OwnerActor.ContainingLevel.LvRendering
            .GetFeature<LevelFeatureBasicTwoState>(LevelFeatureType.DOOR);
        if (doorFeature == null)
        {
            logger.LoggerLT.Log("[GachaHeroIncoming] Failed to door feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return;
        }
        // Valid indexes run from 0 to Count - 1; with three door slots, index 3 is rejected and
        // logged.
        if (doorIndex < 0 || doorIndex >= doorFeature.EventInits.Count)
        {
            logger.LoggerLT.Log("[GachaHeroIncoming] wrong door index (" + doorIndex + ")");
            return;
        }

        targetPosition = doorFeature.EventInits[doorIndex].transform.position;
        // Temp code to inevitable x pos mismatching
        targetPosition.x = context.OwnerActor.ContainingLevel.LvRendering.transform.position.x;

        // The move is issued once, here. Later ticks never re-send it.
        if (moveType == MoveType.Walk)
        {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(targetPosition, true);
        }
        else
        {
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(targetPosition, true);
        }

        isTargetPositionInitialized = true;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = "GachaHeroIncoming";
        }

        if (!isTargetPositionInitialized)
        {
            return TacticsActionProcessor.Return.Failure;
        }

        // Arrival is checked against the adjusted target, including the replaced x value.
        if (context.OwnerActor.Position == targetPosition)
        {
            if (context.OwnerActor.HeroData.FoeType == ActorFoeType.UNIDENTIFIED_HERO)
            {
                Vector3 pos = context.OwnerActor.Position;
                pos.y += 2;
            }
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        // The interrupt is not cleared here, and the hero keeps heading for the door.
        return DoTickNormal(context);
    }
}
