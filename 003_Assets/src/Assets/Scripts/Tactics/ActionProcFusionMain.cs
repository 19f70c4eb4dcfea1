/*
 * Runs the hero at the centre of a fusion. After a one-second hidden wait it teleports the hero
 * onto the first main point of the level's main fusion feature, using the genuine teleport effect.
 * After another second it starts the fusion motion and succeeds. The two states share one timer,
 * which is reset between them. There is no walking stage, so moveType appears only in the debug
 * text.
 */
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using ClientLogic.GachaSequenceHelper.Procedure;
using logger = gartaVel.Engine.Log;

public class ActionProcFusionMain : ActionProcBase
{
    private enum State
    {
        /// <summary>
        /// StartFusion is handled by DoPreparationForFusion.
        /// </summary>
        SearchingInitPos,
        StartFusion,
    }

    private State CurrentState;
    private FusionType fusionType;
    private LevelFeatureBasicTwoState fusionFeature;
    private Vector3 targetPosition;
    private float targetRotation;
    private MoveType moveType;

    /// <summary>
    /// A single delay serves both the hidden wait and the wait before the fusion motion.
    /// </summary>
    private float WaitTimeInS = 1f;
    private float WaitElapsedTime;

    public ActionProcFusionMain(TacticsContext context)
    {
        moveType = context.moveType;
        fusionType = FusionType.Main;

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
            case State.StartFusion:
                return DoPreparationForFusion(context);
            default:
                return TacticsActionProcessor.Return.Failure;
        }
    }

    private TacticsActionProcessor.Return DoSearchingInitPos(TacticsContext context)
    {
        // The feature is looked up again on every tick until the wait ends. If it is missing, this
        // logs the level name and fails at once.
        fusionFeature = context.OwnerActor.ContainingLevel.LvRendering
            .GetFeature<LevelFeatureBasicTwoState>(LevelFeatureType.FUSION_MAIN);
        if (fusionFeature == null)
        {
            logger.LoggerLT.Log("[Fusion] Failed to find fusion feature from " + context.OwnerActor.ContainingLevel.Spec.UniqueName);
            return TacticsActionProcessor.Return.Failure;
        }
        targetPosition = fusionFeature.EventMains[0].transform.position;
        targetRotation = fusionFeature.EventMains[0].transform.eulerAngles.y;

        WaitElapsedTime += Time.deltaTime;
        // The check uses <=, so the reveal happens on the first tick after more than one second
        // has accumulated.
        if (WaitElapsedTime <= WaitTimeInS)
        {
            return TacticsActionProcessor.Return.Running;
        }

        // The effect, reveal, placement, facing and stand-up all use the main point. The timer is
        // then reset for the second wait.
        EffectProcedure.CreateGenuineFusionTeleportEffect(context.OwnerActor.ContainingLevel.LvRendering, targetPosition);
        HeroProcedure.RevealHero(context.OwnerActor, targetPosition);   // visible ON
        context.OwnerActor.moveControl.SetPosition(targetPosition);
        context.OwnerActor.moveControl.ImmediateRotate(targetRotation);
        context.OwnerActor.moveControl.StandUpFromChairBegin(targetPosition);
        WaitElapsedTime = 0f;

        CurrentState = State.StartFusion;
        return TacticsActionProcessor.Return.Running;
    }

    private TacticsActionProcessor.Return DoPreparationForFusion(TacticsContext context)
    {
        WaitElapsedTime += Time.deltaTime;
        // The second wait counts up again from zero, so the fusion motion starts about two seconds
        // after this action began.
        if (WaitElapsedTime <= WaitTimeInS)
        {
            return TacticsActionProcessor.Return.Running;
        }

        context.OwnerActor.actionControl.FusionMotionBegin(fusionType);
        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        // The escape interrupt is cleared and the sequence keeps running.
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}
