/*
 * Advances a prop's animation states each frame: when the animation for the actor's current state
 * stops, START_01 moves on to LOOP_01 and END_01 marks the sequence complete. Other components can
 * subscribe to the first animation event, which the clip raises through the public relay method.
 */
using UnityEngine;
using GameDataEnums;

public class PropActorActionControl : ActorActionControl
{
    public PropActor actor;
    bool isAnimationCompleted = false;

    event System.Action OnAnimationEvent_01;

    public bool IsAnimationCompleted
    {
        get { return isAnimationCompleted; }
    }

    public void AddAnimationEvent01Handler(System.Action action)
    {
        OnAnimationEvent_01 += action;
    }

    public void ClearAnimationEvent01Handler()
    {
        // Assigning null removes every subscribed handler at once.
        OnAnimationEvent_01 = null;
    }

    private void Update()
    {
        if (actor == null)
            return;

        // Runs every frame, so the finished-state action repeats each frame until the state
        // changes; for START_01 that change happens at once.
        if (IsPlaying(actor.actorState) == false)
        {
            OnAnimationFinished();
        }
    }

    public bool IsPlaying(PropAnimationType aniType)
    {
        return IsPlaying(ClientConstants.PropAnimationNames[(int)aniType]);
    }

    void OnAnimationFinished()
    {
        switch (actor.ActorState)
        {
            case PropAnimationType.START_01:
                LoopBegin();
                break;
            case PropAnimationType.END_01:
                isAnimationCompleted = true;
                break;
            default:
                break;
        }
    }

    public void StartBegin()
    {
        actor.soundControl.PropActorSound_Appearance();
        actor.ChangeState(PropAnimationType.START_01);
    }

    public void LoopBegin()
    {
        actor.ChangeState(PropAnimationType.LOOP_01);
    }

    public void EndBegin()
    {
        actor.ChangeState(PropAnimationType.END_01);
    }

    // Animation events : must be public
    public void PropActorAction_AnimationEvent_01()
    {
        if(OnAnimationEvent_01 != null)
            OnAnimationEvent_01();
    }
}
