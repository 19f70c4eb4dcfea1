/*
 * Runs one hero through the right side of a fusion sequence as a three-state machine that the
 * tactics processor ticks. The first state waits while the hero is hidden, then teleports the hero
 * onto a slot of the level's right fusion feature, chosen from the hero's fusion index. The second
 * state waits again, marks the hero fusion-ready and queues a path through the lower-numbered
 * slots to the feature's main point. The third state waits for arrival, turns the hero and starts
 * the fusion motion. initPosIndex, targetPosition and targetRotation carry results from one state
 * to the next, so the states must run in this order.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using ClientLogic.GachaSequenceHelper.Procedure;
using logger = gartaVel.Engine.Log;

public class ActionProcFusionRight : ActionProcBase
{
    /// <summary>
    /// The stages run from top to bottom, and CurrentState starts at SearchingInitPos because that
    /// is the enum's default value.
    /// </summary>
    private enum State
    {
        SearchingInitPos,
        PreparationForFusion,
        MovingToFusionMain,
    }

    private State CurrentState;
    private FusionType fusionType;
    private LevelFeatureBasicTwoState fusionFeature;
    private Vector3 targetPosition;
    private float targetRotation;
    private MoveType moveType;

    /// <summary>
    /// Seconds the hero stays hidden before appearing. WaitElapsedTime is shared by both timed
    /// states and is reset to zero between them.
    /// </summary>
    private float HideWaitTimeInS = 2f;
    private float WaitElapsedTime;
    /// <summary>
    /// Delay before the hero sets off along the path: the long value applies when the fusion index
    /// is below 7, the short one otherwise.
    /// </summary>
    private float WaitTimeInSLong = 1f;
    private float WaitTimeInSShort = 0.3f;
    /// <summary>
    /// Slot in EventInits where the hero appears; SetPath walks down from it towards slot 0.
    /// </summary>
    private int initPosIndex;

    public ActionProcFusionRight(TacticsContext context)
    {
        moveType = context.moveType;
        fusionType = FusionType.Right;

        WaitElapsedTime = 0f;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = string.Format("Fusion:{0} {1} {2}", CurrentState.ToString(), fusionType, moveType.ToString());
        }

        switch (CurrentState)
        {
            case State.SearchingInitPos:
                return DoSearchingInitPos(context);
            case State.PreparationForFusion:
                return DoPreparationForFusion(context);
            case State.MovingToFusionMain:
                return DoMovingToFusionMain(context);
            default:
                return TacticsActionProcessor.Return.Failure;
        }
    }

    private TacticsActionProcessor.Return DoSearchingInitPos(TacticsContext context)
    {
        // The feature and slot transform are fetched again on every tick of this state, including
        // the hidden wait, so the reveal uses the slot's position at the moment the wait ends.
        fusionFeature = context.OwnerActor.ContainingLevel.LvRendering
            .GetFeature<LevelFeatureBasicTwoState>(LevelFeatureType.FUSION_RIGHT);
        if (fusionFeature == null)
        {
            logger.LoggerLT.Log("[Fusion] Failed to find fusion feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }
        // The slot is half the fusion index (integer division) plus one, capped at 3. Indexes 0
        // and 1 give slot 1, indexes 2 and 3 give slot 2, and any index of 4 or more gives slot 3,
        // so two heroes share each lower slot.
        initPosIndex = context.OwnerActor.HeroData.fusionIndex / 2 + 2 - 1;
        int maxInitPositionIndex = 3;
        if (initPosIndex >= maxInitPositionIndex)
        {
            initPosIndex = maxInitPositionIndex;
        }
        targetPosition = fusionFeature.EventInits[initPosIndex].transform.position;
        targetRotation = fusionFeature.EventInits[initPosIndex].transform.eulerAngles.y;

        // The check uses <=, so the hero appears on the first tick after more than HideWaitTimeInS
        // seconds have accumulated.
        WaitElapsedTime += Time.deltaTime;
        if (WaitElapsedTime <= HideWaitTimeInS)
        {
            return TacticsActionProcessor.Return.Running;
        }

        // The effect, reveal, placement, facing and stand-up all use the slot computed above. The
        // timer is then reset so the next state measures its own wait.
        EffectProcedure.CreateFusionTeleportEffect(context.OwnerActor.ContainingLevel.LvRendering, targetPosition);
        HeroProcedure.RevealHero(context.OwnerActor, targetPosition);   // visible ON
        context.OwnerActor.moveControl.SetPosition(targetPosition);
        context.OwnerActor.moveControl.ImmediateRotate(targetRotation);
        context.OwnerActor.moveControl.StandUpFromChairBegin(targetPosition);
        WaitElapsedTime = 0f;

        CurrentState = State.PreparationForFusion;
        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoPreparationForFusion(TacticsContext context)
    {
        WaitElapsedTime += Time.deltaTime;

        float waitTime;
        // The choice depends on the raw fusion index, not on the halved slot: indexes 0 to 6 wait
        // 1 s, and 7 or more wait 0.3 s.
        if (context.OwnerActor.HeroData.fusionIndex < 7)
        {
            waitTime = WaitTimeInSLong;
        }
        else
        {
            waitTime = WaitTimeInSShort;
        }
        if (WaitElapsedTime <= waitTime)
        {
            return TacticsActionProcessor.Return.Running;
        }

        // The ready flag is raised in the same tick that the path is queued and the state changes.
        context.OwnerActor.Status.SetIsFusionReady(true);

        SetPath(context);
        CurrentState = State.MovingToFusionMain;
        return TacticsActionProcessor.Return.Running;
    }

    private void SetPath(TacticsContext context)
    {
        // The path starts at the slot just below initPosIndex, steps down to slot 0 and then ends
        // at EventMains[0]. For initPosIndex 3 the waypoints are slots 2, 1, 0 and then the main
        // point. For initPosIndex 1 the loop adds nothing.
        int targetIndex = initPosIndex - 1;
        targetPosition = fusionFeature.EventInits[targetIndex].transform.position;
        if (moveType == MoveType.Walk)
        {
            context.OwnerActor.moveControl.SetWalkDirectTargetPosition(targetPosition, true);
        }
        else
        {
            context.OwnerActor.moveControl.SetRunDirectTargetPosition(targetPosition, true);
        }
        for (int i = targetIndex - 1; i >= 0; i--)
        {
            targetPosition = fusionFeature.EventInits[i].transform.position;
            context.OwnerActor.moveControl.AddTargetPosition(targetPosition);
        }

        // targetPosition ends up as the main point, which is what DoMovingToFusionMain compares
        // against. targetRotation is the facing applied on arrival.
        targetPosition = fusionFeature.EventMains[0].transform.position;
        targetRotation = fusionFeature.EventMains[0].transform.eulerAngles.y;
        context.OwnerActor.moveControl.AddTargetPosition(targetPosition);
    }

    private TacticsActionProcessor.Return DoMovingToFusionMain(TacticsContext context)
    {
        // Unity's Vector3 equality tolerates tiny differences, so this succeeds once the actor
        // settles on the last queued waypoint.
        if (context.OwnerActor.Position == targetPosition)
        {
            context.OwnerActor.moveControl.ImmediateRotate(targetRotation);
            context.OwnerActor.actionControl.FusionMotionBegin(fusionType);
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        // The escape interrupt is cleared and otherwise ignored, so the fusion sequence carries on
        // instead of aborting.
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}
