/*
 * Plays the lobby popup waving animation when started, stays running while it plays, then switches
 * to the popup idle animation and succeeds. Interrupts are cleared and do not cut the wave short.
 */
using Inn.Network.API.Definitions.Types;

public class ActionProcMercenaryBrokerOpenGate : ActionProcBase
{
    /// <summary>
    /// Name of the animation being waited on; it is replaced by the idle name when the wave
    /// finishes.
    /// </summary>
    private string animName;

    public ActionProcMercenaryBrokerOpenGate()
    {
        // do nothing
    }

    internal override void OnStateStart(TacticsContext context)
    {
        animName = ClientConstants.CharacterAnimationNames[(int)ClientConstants.CharacterAnimation.LobbyPopupWaving];
        context.OwnerActor.actionControl.PlayAnimation(animName);
    }

    internal override TacticsActionProcessor.Return DoTickNormal(TacticsContext context)
    {
        if (context.OwnerActor.actionControl.IsPlaying(animName))
        {
            return TacticsActionProcessor.Return.Running;
        }

        animName = ClientConstants.CharacterAnimationNames[(int)ClientConstants.CharacterAnimation.LobbyPopupIdle];
        context.OwnerActor.actionControl.PlayAnimation(animName);
        return TacticsActionProcessor.Return.Success;
    }

    internal override TacticsActionProcessor.Return DoTickEscapeToSafePositionInterruptHandler(TacticsContext context)
    {
        context.ClearInterrupt();
        return DoTickNormal(context);
    }
}
