/*
 * Keeps a hero in a battle-ready stand with the BSTAND_01 animation. In inn levels, it opens a
 * speech event on start and closes it on finalize.
 */
using UnityEngine;
using Inn.Common;
using Inn.GameClient;

public class HeroActorStateBattleStand : HeroActorState
{
    private int speechEventIndex;

    public HeroActorStateBattleStand(HeroActorStateType type, HeroActor actor)
        : base(type, actor)
    {
        animations.Add(HeroAnimationType.BSTAND_01);
    }

    public override void StartState()
    {
        // This reads ContainingLevel with no null check, so the hero must be in a level when it
        // enters or leaves this state.
        if (actor.ContainingLevel.IsInnLevel)
        {
            speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Bstand);
        }

        if (actor.Status.IsUsingActiveSkill)
        {
            // During an active skill, the real-time variant is used, passing a 0.2 fade to
            // actionControl.
            CrossFadeAnimationByRealTime(curAnimationIndex);
        }
        else
        {
            CrossFadeAnimation(curAnimationIndex);
        }
    }

    public override void FinalizeState()
    {
        base.FinalizeState();

        if (actor.ContainingLevel.IsInnLevel)
        {
            GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Bstand, speechEventIndex);
        }
    }

    public override bool IsStanding()
    {
        return true;
    }

    public override bool IsBattleStanding()
    {
        return true;
    }

    public override bool IsAttackable()
    {
        return true;
    }
}
