/*
 * Brings one of two heroes into a paired fusion at the level's genuine fusion feature. After a
 * hidden wait the hero is teleported to the init slot indexed by its fusion type, and the Right
 * side is mirrored. After a second wait the hero marks itself ready, then holds until its partner,
 * reached through HeroData.genuineFunsionTarget, is ready as well. Only then does it move to the
 * matching main point, turn and start the fusion motion, so neither partner can finish until both
 * reach the ready state.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using ClientLogic.GachaSequenceHelper.Procedure;
using logger = gartaVel.Engine.Log;

public class ActionProcGenuineFusion : ActionProcBase
{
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
    private MoveType moveType;

    /// <summary>
    /// One delay serves both the hidden wait and the wait before readiness, and WaitElapsedTime is
    /// reset to zero between them.
    /// </summary>
    private float WaitTimeInS = 2f;
    private float WaitElapsedTime;

    public ActionProcGenuineFusion(TacticsContext context, FusionType fusionType)
    {
        moveType = context.moveType;
        this.fusionType = fusionType;

        WaitElapsedTime = 0f;
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (GameInstance.IsActorStatusLogging)
        {
            context.DevActionProcState = string.Format("GenuineFusion:{0} {1} {2}", CurrentState.ToString(), fusionType, moveType.ToString());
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
        fusionFeature = context.OwnerActor.ContainingLevel.LvRendering
            .GetFeature<LevelFeatureBasicTwoState>(LevelFeatureType.GENUINE_FUSION);
        if (fusionFeature == null)
        {
            logger.LoggerLT.Log("[Fusion] Failed to find fusion feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }
        // The fusion type's enum value indexes both EventInits and EventMains, so both lists need
        // an entry at that index for every fusion type passed in.
        targetPosition = fusionFeature.EventInits[(int)fusionType].transform.position;
        float targetRotation = fusionFeature.EventInits[(int)fusionType].transform.eulerAngles.y;

        WaitElapsedTime += Time.deltaTime;
        // The check uses <=, so the reveal happens on the first tick after more than two seconds
        // have accumulated.
        if (WaitElapsedTime <= WaitTimeInS)
        {
            return TacticsActionProcessor.Return.Running;
        }

        EffectProcedure.CreateGenuineFusionTeleportEffect(context.OwnerActor.ContainingLevel.LvRendering, targetPosition);
        HeroProcedure.RevealHero(context.OwnerActor, targetPosition);   // visible ON
        context.OwnerActor.moveControl.SetPosition(targetPosition);
        context.OwnerActor.moveControl.ImmediateRotate(targetRotation);
        context.OwnerActor.moveControl.StandUpFromChairBegin(targetPosition);
        // The Right hero is mirrored once, at reveal. DoMovingToFusionMain later adds 180 degrees
        // to its facing to match.
        if (fusionType == FusionType.Right)
        {   // For mirroring
            HeroMirroriong(context.OwnerActor);
        }

        WaitElapsedTime = 0f;

        CurrentState = State.PreparationForFusion;
        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoPreparationForFusion(TacticsContext context)
    {
        WaitElapsedTime += Time.deltaTime;
        if (WaitElapsedTime <= WaitTimeInS)
        {
            return TacticsActionProcessor.Return.Running;
        }

        // After the wait, the flag is set again on every tick, and the hero stays in this state
        // returning Running until the partner reports ready. If the partner never does, this hero
        // never leaves the state.
        context.OwnerActor.Status.SetIsFusionReady(true);

        if (context.OwnerActor.HeroData.genuineFunsionTarget.Actor.Status.IsFusionReady)
        {
            // The main point comes from the same enum index as the init slot, so each side walks
            // to its own main point.
            targetPosition = fusionFeature.EventMains[(int)fusionType].transform.position;
            if (moveType == MoveType.Walk)
            {
                context.OwnerActor.moveControl.SetWalkDirectTargetPosition(targetPosition, true);
            }
            else
            {
                context.OwnerActor.moveControl.SetRunDirectTargetPosition(targetPosition, true);
            }
            CurrentState = State.MovingToFusionMain;
            return TacticsActionProcessor.Return.Running;
        }
        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoMovingToFusionMain(TacticsContext context)
    {
        if (context.OwnerActor.Position == targetPosition)
        {
            // The Right side adds 180 degrees because its transform was mirrored at reveal. For
            // example, a main point facing 90 gives 270 for the Right hero.
            float targetRotation = fusionFeature.EventMains[(int)fusionType].transform.eulerAngles.y;
            if (fusionType == FusionType.Right)
            {   // For mirrorring
                targetRotation += 180;
            }
            context.OwnerActor.moveControl.ImmediateRotate(targetRotation);
            context.OwnerActor.actionControl.FusionMotionBegin(fusionType);
            return TacticsActionProcessor.Return.Success;
        }
        return TacticsActionProcessor.Return.Running;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return DoTickNormal(context);
    }

    /// <summary>
    /// Flips the actor by negating every scale axis and turning it 180 degrees about its local x
    /// axis. Calling it twice restores the original transform.
    /// </summary>
    private void HeroMirroriong(HeroActor actor)
    {
        Vector3 scale = actor.transform.localScale;
        scale *= -1;
        actor.transform.localScale = scale;

        Vector3 angles = actor.transform.localRotation.eulerAngles;
        angles.x += 180;
        // x축으로 180도 회전해서, Rootmotion 이벤트 적용 방향에 버그가 생김. 
        // 따라서 z축으로 180도 회전한 격이 됨. 
        // 이러면 y축으로 180도 회전과 동일하면서 Rootmotion 이벤트 적용 방향에도 버그가 없음. 
        actor.transform.localRotation = Quaternion.Euler(angles);
    }
}
