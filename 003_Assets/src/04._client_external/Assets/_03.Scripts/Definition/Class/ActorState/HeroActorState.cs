using UnityEngine;
using System.Collections.Generic;
using Assets._02.Scripts.System.Dungeon;
using Inn.Network.API;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.Types;
using Inn.GameClient;

/// <summary>
/// Hero의 State 자식 클래스들이 상속하는 상위 클래스입니다.
/// </summary>
public abstract class HeroActorState
{
    #region Operation
    public HeroActorStateType type;
    /// <summary>
    /// A subclass that keeps the base StartState or UpdateState must add at least one entry. Both
    /// read animations[curAnimationIndex], which throws on an empty list.
    /// </summary>
    protected List<HeroAnimationType> animations;//하위 클래스에서 추가해줌.
    protected int curAnimationIndex;

    protected HeroActor actor;

    public HeroActorState(HeroActorStateType newType, HeroActor actor)
    {
        type = newType;
        this.actor = actor;

        animations = new List<HeroAnimationType>();
        curAnimationIndex = 0;
    }

    public string DevGetStateString()
    {
        return type.ToString();
    }
    #region New methods since 160719, "AIRefactorPlan"
    /// <summary>
    /// 상태의 종료시 호출됩니다.
    /// </summary>
    public virtual void FinalizeState()
    {
    }

    /// <summary>
    /// 상태에 진입할 때에 호출됩니다.
    /// </summary>
    public virtual void StartState()
    {
        PlayAnimation(curAnimationIndex);
    }

    /// <summary>
    /// 상태를 갱신할 때에 호출됩니다.
    /// </summary>
    public virtual void UpdateState()
    {
        // The enum value is cast to int to index CharacterAnimationNames, so the enum order must
        // match that array.
        string curAnimationName = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];

        // OnAnimationStop runs on every update after the clip stops, not just once. Overrides
        // should change state or start another clip.
        if (!actor.actionControl.IsPlaying(curAnimationName))
        {
            //각각의 애니메이션이 종료될때가 되었을 때 해야하는 행동
            OnAnimationStop();
        }
    }

    /// <summary>
    /// 루프에 의해서 애니메이션이 종료가 되었을 때 하는 행동
    /// </summary>
    protected virtual void OnAnimationStop()
    {
    }

    public virtual void ExitState()
    {
    }
    #endregion

    #region PlayAnimation
    /// <summary>
    /// The real-time variants forward to actionControl with the actor, null and a 0 value.
    /// </summary>
    protected void PlayAnimationByRealTime(int aniIndex)
    {
        PlayAnimationByRealTime(ClientConstants.CharacterAnimationNames[(int)animations[aniIndex]]);
    }

    protected void PlayAnimation(int aniIndex)
    {
        PlayAnimation(ClientConstants.CharacterAnimationNames[(int)animations[aniIndex]]);
    }

    protected void PlayAnimationByRealTime(string aniName)
    {
        actor.actionControl.PlayAnimationByRealTime(actor, aniName, null, 0f);
    }

    protected void PlayAnimation(string aniName)
    {
        actor.actionControl.PlayAnimation(aniName);
    }

    protected void CrossFadeAnimation(int aniIndex)
    {
        CrossFadeAnimation(ClientConstants.CharacterAnimationNames[(int)animations[aniIndex]]);
    }

    protected void CrossFadeAnimation(string aniName)
    {
        actor.actionControl.CrossFadeAnimation(aniName);
    }

    protected void CrossFadeAnimationByRealTime(int aniIndex)
    {
        CrossFadeAnimationByRealTime(ClientConstants.CharacterAnimationNames[(int)animations[aniIndex]]);
    }

    /// <summary>
    /// This differs from PlayAnimationByRealTime only in passing 0.2 where that passes 0.
    /// </summary>
    protected void CrossFadeAnimationByRealTime(string aniName)
    {
        actor.actionControl.PlayAnimationByRealTime(actor, aniName, null, 0.2f);
    }
    #endregion
    #endregion
    #region State query methods

    /// <summary>
    /// Knockback is the only query that defaults to true. The other queries default to false.
    /// </summary>
    public virtual bool IsKnockbackable()
    {
        return true;
    }

    public virtual bool IsBattleCrying()
    {
        return false;
    }

    /// <summary>
    /// 자고 있는 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsSleeping()
    {
        return false;
    }

    /// <summary>
    /// 술 취해 마시는 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsDrinking()
    {
        return false;
    }

    /// <summary>
    /// 스탠드 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsStanding()
    {
        return false;
    }

    /// <summary>
    /// 공격이 가능한 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsAttackable()
    {
        return false;
    }

    /// <summary>
    /// 서서 노는 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsInnStanding()
    {
        return false;
    }

    /// <summary>
    /// 전투 준비 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsBattleStanding()
    {
        return false;
    }

    /// <summary>
    /// 의자에 앉는 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsStartSitting()
    {
        return false;
    }

    /// <summary>
    /// 의자에 앉은 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsSat()
    {
        return false;
    }

    /// <summary>
    /// 의자에 앉은 동작을 포함하여 앉은 상태인지 확인합니다.
    /// </summary>
    public virtual bool IsSitting()
    {
        return false;
    }    

    /// <summary>
    /// 의자에서 일어나는 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsStandingUpFromChair()
    {
        return false;
    }

    /// <summary>
    /// 아이들 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsIdle()
    {
        return false;
    }

    /// <summary>
    /// 걷는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsWalking()
    {
        return false;
    }

    /// <summary>
    /// 달리는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsRunning()
    {
        return false;
    }

    /// <summary>
    /// 회전 중인지 확인합니다.
    /// </summary>
    public virtual bool IsTurnning()
    {
        return false;
    }

    /// <summary>
    /// 뭉치는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsFusioning()
    {
        return false;
    }

    /// <summary>
    /// 왼쪽으로 뭉치는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsFusioningL()
    {
        return false;
    }

    /// <summary>
    /// 오른쪽으로 뭉치는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsFusioningR()
    {
        return false;
    }

    /// <summary>
    /// 되돌아 가는 중인지 확인합니다.
    /// </summary>
    public virtual bool IsFlyingBack()
    {
        return false;
    }

    /// <summary>
    /// 다운 동작인지 확인합니다.
    /// </summary>
    public virtual bool IsStayingDown()
    {
        return false;
    }

    /// <summary>
    /// 공격 중인지 확인합니다.
    /// </summary>
    public virtual bool IsAttacking()
    {
        return false;
    }

    /// <summary>
    /// 텔레포트 중인지 확인합니다.
    /// </summary>
    public virtual bool IsTeleporting()
    {
        return false;
    }

    /// <summary>
    /// 메인 패킹 중인지 확인합니다.
    /// </summary>
    public virtual bool IsFusionMain()
    {
        return false;
    }

    /// <summary>
    /// 스턴 중인지 확인합니다.
    /// </summary>
    public virtual bool IsStunned()
    {
        return false;
    }
    #endregion
}
