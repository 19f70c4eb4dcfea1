/*
 * Builds hero state objects from a HeroActorStateType and answers whether a hero's Animation
 * component holds the clips that some states need. All members are static, so callers never need
 * an instance. CreateNewState maps each state type to its concrete state class and passes the
 * actor to it. The Is… and Can… helpers look up fixed indices in
 * ClientConstants.CharacterAnimationNames and report whether the matching clip is present.
 */
using UnityEngine;
using Inn.Common;
using Inn.GameClient;
using gartaVel.Engine.Log;

/// <summary>
/// HeroActorState 관련 처리를 모아둔 클래스입니다.
/// HeroActorState 추가시 헬퍼 함수를 작성하여 이곳에 추가합니다.
/// </summary>
public class ActorStateProcedure
{
    public ActorStateProcedure() { }

    //액터의 상태를 추가하려면 요 부분을 수정
    public static HeroActorState CreateNewState(HeroActorStateType newType, HeroActor actor, object param)
    {
        // Adding a state type means adding a case here. Without one, the type falls to the default
        // branch and no state object is made.
        switch (newType)
        {
            case HeroActorStateType.Attack:
                return new HeroActorStateAttack(newType, actor);
            case HeroActorStateType.AttackWithWarmUp:
                return new HeroActorStateAttackWithWarmUp(newType, actor);
            case HeroActorStateType.Stand:
                return new HeroActorStateStand(newType, actor);
            case HeroActorStateType.BStand:
                return new HeroActorStateBattleStand(newType, actor);
            case HeroActorStateType.Down:
                // Down, Hit and Sit are the only states whose constructors receive param. Every
                // other case ignores it.
                return new HeroActorStateDown(newType, actor, param);
            case HeroActorStateType.Hit:
                return new HeroActorStateHit(newType, actor, param);
            case HeroActorStateType.Idle:
                return new HeroActorStateIdle(newType, actor);
            case HeroActorStateType.Run:
                return new HeroActorStateRun(newType, actor);
            case HeroActorStateType.Sit:
                return new HeroActorStateSit(newType, actor, param);
            case HeroActorStateType.Walk:
                return new HeroActorStateWalk(newType, actor);
            case HeroActorStateType.Teleport:
                return new HeroActorStateTeleport(newType, actor);
            case HeroActorStateType.TurnL:
                return new HeroActorStateTurnL(newType, actor);
            case HeroActorStateType.TurnR:
                return new HeroActorStateTurnR(newType, actor);
            case HeroActorStateType.SleepL:
                return new HeroActorStateSleepL(newType, actor);
            case HeroActorStateType.SleepR:
                return new HeroActorStateSleepR(newType, actor);
            case HeroActorStateType.Drinking:
                return new HeroActorStateDrinking(newType, actor);
            case HeroActorStateType.BattleCry:
                return new HeroActorStateBattleCry(newType, actor);
            case HeroActorStateType.FusionMain:
                return new HeroActorStateFusionMain(newType, actor);
            case HeroActorStateType.FusionL:
                return new HeroActorStateFusionL(newType, actor);
            case HeroActorStateType.FusionR:
                return new HeroActorStateFusionR(newType, actor);
            case HeroActorStateType.Die:
                return new HeroActorStateDie(newType, actor);
            case HeroActorStateType.Stun:
                return new HeroActorStateStun(newType, actor);
            case HeroActorStateType.Slumber:
                return new HeroActorStateSlumber(newType, actor);
            case HeroActorStateType.Work:
                return new HeroActorStateWork(newType, actor);
            case HeroActorStateType.Evolution:
                return new HeroActorStateEvolution(newType, actor);
            case HeroActorStateType.Rank1SitLoop:
                return new HeroActorStateRank1SitLoop(newType, actor);
            default:
                // An unknown type is logged and null is returned, so callers must check for null
                // before starting or updating the result.
                LoggerLT.Error("No matching State available!");
                return null;
        }
    }

    //Param이 쓰이지 않는 HeroActorState를 생성할 때 불림
    public static HeroActorState CreateNewState(HeroActorStateType newType, HeroActor actor)
    {
        // With this overload, Down, Hit and Sit are built with a null param.
        return CreateNewState(newType, actor, null);
    }

    public static bool IsSleepable(HeroActor actor)
    {
        // The Animation indexer returns null when no state with that clip name exists. Sleeping
        // needs both the clip named at index 21 and the one at index 24, so missing either one
        // gives false.
        if (actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[21]] == null ||
            actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[24]] == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// IsDrinkable, IsRunnable, IsWalkable and CanStartTeleportEnd use the same test with one clip
    /// each: indices 25, 8, 14 and 16 of CharacterAnimationNames. They return true only when the
    /// actor's Animation has that clip.
    /// </summary>
    public static bool IsDrinkable(HeroActor actor)
    {
        if (actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[25]] == null)
        {
            return false;
        }
        return true;
    }

    public static bool IsRunnable(HeroActor actor)
    {
        if (actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[8]] == null)
        {
            return false;
        }
        return true;
    }

    public static bool IsWalkable(HeroActor actor)
    {
        if (actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[14]] == null)
        {
            return false;
        }
        return true;
    }

    public static bool CanStartTeleportEnd(HeroActor actor)
    {
        if (actor.GetComponent<Animation>()[ClientConstants.CharacterAnimationNames[16]] == null)
        {
            return false;
        }
        return true;
    }
}
