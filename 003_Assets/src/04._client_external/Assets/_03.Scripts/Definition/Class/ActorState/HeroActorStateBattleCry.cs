/*
 * Plays a battle cry as SKILLSTART-style start, loop and end animations. The base StartState
 * begins with the start animation, and each update moves to the next animation once the current
 * one stops. In the inn, or with no level, the start animation goes straight to the end animation
 * and then the hero stops. In any other level, the start, loop and end animations repeat in turn.
 */
using UnityEngine;

public class HeroActorStateBattleCry : HeroActorState
{

    public HeroActorStateBattleCry(HeroActorStateType type, HeroActor actor)
        : base(type, actor)
    {
        animations.Add(HeroAnimationType.BATTLECRYSTART_01);
        animations.Add(HeroAnimationType.BATTLECRYLOOP_01);
        animations.Add(HeroAnimationType.BATTLECRYEND_01);
    }

    public override void UpdateState()
    {
        string curAnimationName = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];

        if (!actor.actionControl.IsPlaying(curAnimationName))
        {
            switch (animations[curAnimationIndex])
            {
                case HeroAnimationType.BATTLECRYSTART_01:
                    // Outside the inn, the loop animation is played once between the start and the
                    // end. In the inn, or with no level, it is skipped.
                    if (actor.ContainingLevel == null || actor.ContainingLevel.IsInnLevel)
                    {
                        BattleCryMotionEnd();
                    }
                    else
                    {
                        BattleCryMotionStay();
                    }
                    break;
                case HeroAnimationType.BATTLECRYLOOP_01:
                    BattleCryMotionEnd();
                    break;
                case HeroAnimationType.BATTLECRYEND_01:
                    // Outside the inn, the end animation restarts the start animation, so the cry
                    // keeps cycling until something else changes the state.
                    if (actor.ContainingLevel == null || actor.ContainingLevel.IsInnLevel)
                    {
                        actor.moveControl.Stop();
                    }
                    else
                    {
                        BattleCryMotionBegin();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    private void BattleCryMotionBegin()
    {
        curAnimationIndex = animations.IndexOf(HeroAnimationType.BATTLECRYSTART_01);
        PlayAnimation(curAnimationIndex);
    }

    private void BattleCryMotionStay()
    {
        curAnimationIndex = animations.IndexOf(HeroAnimationType.BATTLECRYLOOP_01);
        PlayAnimation(curAnimationIndex);
    }

    private void BattleCryMotionEnd()
    {
        curAnimationIndex = animations.IndexOf(HeroAnimationType.BATTLECRYEND_01);
        PlayAnimation(curAnimationIndex);
    }

    public override bool IsBattleCrying()
    {
        return true;
    }
}
