using UnityEngine;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Buff;
using Assets._02.Scripts.System.Dungeon.ModuleDungeonControl;

/// <summary>
/// 영웅 액터의 애니메이션 객체 콘트롤러에 의해 호출되는 메소드들이 정의 되어 있습니다.
/// </summary>
public class HeroActorActionControl : ActorActionControl
{
    public HeroActor actor;

    public ActorActionBoxConnector boxConnector;

    public Vector3 powerfulHitEnemyPosition;

    /// <summary>
    /// 각 무기 콘트롤러의 비활성화.
    /// </summary>
	public void DeactivateWeapons()
    {
        ActorAction_WeaponL_Deactivate();
        ActorAction_WeaponR_Deactivate();
        ActorAction_DragonBreathStop();
    }

    /// <summary>
    /// Only the movement and idle states (idle, run, walk, turn, stand) stop animating while the
    /// main camera cannot see the level. Every other state keeps animating off-screen. An actor
    /// with no containing level always counts as active.
    /// </summary>
    override protected bool IsActiveAnimatingState
    {
        get
        {
            if (actor.ContainingLevel == null) return true;
            if (!actor.ContainingLevel.Status.IsMainCamVisible)
            {
                if (actor.actorState.IsIdle()
                 || actor.actorState.IsRunning()
                 || actor.actorState.IsWalking()
                 || actor.actorState.IsTurnning()
                 || actor.actorState.IsStanding())
                    return false;
            }
            return true;
        }

    }

    /// <summary>
    /// 대기(정지) 상태의 모션을 시작합니다.
    /// </summary>
    public void IdleMotionBegin()
    {
        actor.ChangeState(HeroActorStateType.Idle);
    }

    /// <summary>
    /// 앉아서 대기 중인 상태의 모션을 시작합니다.
    /// </summary>
    public void SitIdleMotionBegin()
    {
        BlendAnimation(ClientConstants.CharacterAnimationNames[(int)OneShotMotionType.Situp]);
    }

    /// <summary>
    /// 물약을 마시는 상태의 모션을 시작합니다.
    /// </summary>
    public void DrinkingMotionBegin()
    {
        if (!ActorStateProcedure.IsDrinkable(actor))
            return;
        
        actor.ChangeState(HeroActorStateType.Drinking);
        actor.CreateDrinkProp();
    }

    public void SleepBegin()
    {
        HeroActorStateType BedForm;

        // UsingBed must be set before this is called. The Bagru feature gives SleepL, and every
        // other bed type gives SleepR.
        if (actor.HeroData.UsingBed.BedType == LevelFeatureType.FeatureHeroInnBagru) // 파구루
        {
            BedForm = HeroActorStateType.SleepL;
        }
        else // 일반침대
        {
            BedForm = HeroActorStateType.SleepR;
        }
        actor.ChangeState(BedForm);

    }
	
	public void StandUpFromBedBegin()
    {
        // This does nothing unless the actor is sleeping, so an extra stand-up event cannot exit
        // some other state.
        if( actor.actorState.IsSleeping() == false)
            return;
        actor.actorState.ExitState();
    }

    /// <summary>
    /// 전투 시작 또는 몰려오는 몬스터와 싸우기 위한 함성.
    /// </summary>
    public void BattleCry()
    {
        actor.ChangeState(HeroActorStateType.BattleCry);
    }

    public void FusionMotionBegin(FusionType type)
    {
        HeroActorStateType stateType;
        // Any FusionType other than Left or Right, including values added later, falls through to
        // FusionMain.
        if (type == FusionType.Left)
        {
            stateType = HeroActorStateType.FusionL; 
        }
        else if (type == FusionType.Right)
        {
            stateType = HeroActorStateType.FusionR;
        }
        else
        {
            stateType = HeroActorStateType.FusionMain;
        }
        actor.ChangeState(stateType);
    }

    /// <summary>
    /// 캐릭터가 스킬을 사용합니다. 이는 상황에 따라 다르게 추상화 합니다.
    /// </summary>
    public void UseSkill(SkillSpec skillSpec)
    {
        // The spec is stored and the cooldown reset before the attackable check. A skill rejected
        // below still uses up its cooldown. Fake skills are not counted in StatAttackCountAtPos.
        actor.CurrentSkillSpec = skillSpec;
        actor.Status.ResetSkillCool(skillSpec);

        if( actor.Status.IsUsingFakeSkill == false )
            actor.HeroData.StatAttackCountAtPos ++;

        if (!actor.actorState.IsAttackable())
        {
            DebugLath.Log("Is Not Attackable! " + actor.instanceID);
            return;
        }
		
		// The warm-up path only changes state and does not run ProcessSkillEffect here. The direct
		// path runs the effect first.
		if( skillSpec.UsePickingCancel )
		{
			UseSkillWithWarmUp(skillSpec);
		}
		else
		{
			UseSkillDirectly(skillSpec);	
		}
    }

    private void UseSkillWithWarmUp(SkillSpec skillSpec)
    {
        actor.ChangeState(HeroActorStateType.AttackWithWarmUp);
    }

    private void UseSkillDirectly(SkillSpec skillSpec)
    {
        // This runs before the Attack state begins, so the self buff and the turn toward the
        // target are applied on entry. SelfBuff reads actor.CurrentSkillSpec, which UseSkill sets
        // beforehand.
        ProcessSkillEffect(skillSpec);
        actor.ChangeState(HeroActorStateType.Attack);
        HeroActorSkillMoveHandlerProcedure.TryStartMoveHandler(actor, skillSpec);
    }

    private void CheckMove(SkillSpec skill)
    {
        if(skill.SkillHandler == SkillHandler.Circle)
        {
        }
    }

    /// <summary>
    /// 스킬 처리-반드시 파티클이 만들어진 후에 호출.
    /// </summary>
    /// <param name="skillSpec"></param>
    public void ProcessSkillEffect(SkillSpec skillSpec)
    {
        // Passive skills never show skill text.
        if (skillSpec.Type != SkillType.Passive)
        {
            if (DamageTextManager.Manager != null)
            {
                DamageTextManager.Manager.CreateSkillText(actor.HeroData, skillSpec);
            }
        }

        //Skill Buff
        if (skillSpec.TargetBuffSpec != null && skillSpec.SkillTarget == SkillTargetType.Self)
        {
            actor.buffControl.SelfBuff();
        }

        //몬스터가 찾아져있는 상황.
        if (actor.ActionTargetActor != null && actor.ActionTargetActor.AmIAlive)
        {
            // Position-targeted skills keep their current facing. All other skills snap toward a
            // living target.
            if (skillSpec.SkillTarget != SkillTargetType.Position)
            {
                //기본공격, 또는 타겟팅 대상에게는 몸을 돌려서 공격한다.
                actor.moveControl.ImmediateRotate(actor.ActionTargetActor.Position);
            }
        }
    }

    public void StartHit(bool byActiveSkill )
    {
        // A hit reaction starts only from the standing state. Any other state ignores the hit.
        if (!actor.actorState.IsStanding())
            return;

        actor.ChangeState(HeroActorStateType.Hit, byActiveSkill);
    }

    /// <summary>
    /// 넉백으로 인해 날라가는 액션을 시작합니다.
    /// </summary>
    /// <param name="enemyPosition">공격자의 위치.</param>
    public void StartPowerfullyHit(Vector3 enemyPosition, float moveSpeed ,bool byActiveSkill ,bool byKilled)
    {
        // The attacker position and fly speed are stored even when the Down state is refused. A
        // killing blow skips the knockbackable check.
        powerfulHitEnemyPosition = enemyPosition;
        actor.moveControl.flyDistancePerSec = moveSpeed;

        if( byKilled || actor.actorState.IsKnockbackable() )
        {
		    actor.ChangeState( HeroActorStateType.Down ,byActiveSkill );
		}
    }

	public void StartPowerfullyHit(Vector3 enemyPosition, bool byActiveSkill, bool byKilled)
	{
        // This overload uses a default fly speed of 4 units per second.
        StartPowerfullyHit(enemyPosition, 4f ,byActiveSkill,byKilled);
	}

    /// <summary>
    /// 포탈/텔레포트를 통해 입장하는 상황의 시작.
    /// </summary>
    public void StartTeleportEnd()
    {
        actor.ChangeState(HeroActorStateType.Teleport);
    }

    public void StartPickingAnimation( bool blend )
    {
		if( blend )
			BlendAnimation(ClientConstants.CharacterAnimationNames[(int)OneShotMotionType.Picking]);
		else
			PlayAnimation(ClientConstants.CharacterAnimationNames[(int)OneShotMotionType.Picking]);
    }

    /// <summary>
    /// 히트 박스 활성화.
    /// </summary>
    public void ActorAction_HitBox_Activate()
    {
    }

    /// <summary>
    /// 히트 박스 비활성화.
    /// </summary>
    public void ActorAction_HitBox_Deactivate()
    {
    }

    /// <summary>
    /// 일로직상 타겟에 대하여 적용되는 피격처리를 요청합니다.
    /// 실적용 발생까지의 딜레이 사이에 둘이 멀어지면 피격 효과 이팩트가 보이지 않느 문제 때문에 추가.
    /// </summary>
    public void ActorAction_LogicalTargetHit()
    {
        actor.skillHandler.HeroActor_SkillHandler();
    }

    /// <summary>
    /// 위험표시(Warning) 랜더링 시작.
    /// </summary>
    public void ActorAction_WarningStart()
    {
        // The warning is shown only while a dungeon controller is playing. Outside a dungeon the
        // call does nothing.
        IDungeonController dungeonController = ModuleDungeonControllerProcedure.DungeonControllerByPlayingStatus();
        if (dungeonController != null)
        {
            ModuleDungeonPlayingUIBase play = dungeonController.GetUIController().PlayingUI;
            play.ShowWarning(actor);
        }
    }

    /// <summary>
    /// 위험표시(Warning) 랜더링 종료.
    /// </summary>
    public void ActorAction_WarningEnd()
    {
        IDungeonController dungeonController = ModuleDungeonControllerProcedure.DungeonControllerByPlayingStatus();
        if (dungeonController != null)
        {
            ModuleDungeonPlayingUIBase play = dungeonController.GetUIController().PlayingUI;
            play.HideWarning(actor);
        }
    }

    //무기 액션
    //오른손 무기 액션

    /// <summary>
    /// 오른손 무기 액션 활성화.
    /// </summary>
    public void ActorAction_WeaponR_Activate()
    {
    }

    /// <summary>
    /// 오른손 무기 액션 비활성화.
    /// </summary>
    public void ActorAction_WeaponR_Deactivate()
    {
    }

    //왼손 무기 액션

    /// <summary>
    /// 왼손 무기 액션 활성화.
    /// </summary>
    public void ActorAction_WeaponL_Activate()
    {
    }

    /// <summary>
    /// 왼손 무기 액션 비활성화.
    /// </summary>
    public void ActorAction_WeaponL_Deactivate()
    {
    }
	
	public void ActorAction_DragonBreathFire()
	{
	}
	
	public void ActorAction_DragonBreathStop()
	{
	}
}
