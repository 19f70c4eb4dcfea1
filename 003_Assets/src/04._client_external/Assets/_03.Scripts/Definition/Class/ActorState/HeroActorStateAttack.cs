/*
 * Runs a hero's ordinary skill attack. On start, it plays the current skill's animation, pauses
 * other AI tactics unless an active skill is in use, gives the hero super armor, schedules the
 * casting effect, and spawns early hit effects for one-shot skills. Each update polls that
 * animation, and when it stops the hero goes back to standing. On finalize, it closes the attack
 * speech, deactivates weapons, and handles a cancelled skill if the animation is still playing. It
 * then resumes tactics and removes the super armor.
 */
using System.Collections;
using System.Collections.Generic;
using Inn.Common;
using UnityEngine;
using gartaVel.Engine.Log;
using Inn.GameClient;
using Inn.Network.API.Definitions.Types;
using Inn.Network.API.Definitions.Spec;
using Assets._02.Scripts.System.Dungeon;
using HutongGames.PlayMaker;

public class HeroActorStateAttack : HeroActorState
{
    /// <summary>
    /// This holds the index returned by the starting speech event so that FinalizeState can close
    /// the same event. It is only set in inn levels.
    /// </summary>
    private int speechEventIndex;
    private string curSkillAnimationName;
    private GameObject castingEffect;

    public HeroActorStateAttack(HeroActorStateType type, HeroActor actor)
        : base(type, actor)
    {
    }

    public override void StartState()
    {
        if (actor.ContainingLevel != null && actor.ContainingLevel.IsInnLevel)
        {
            speechEventIndex = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Attack);
        }

        string animName = actor.CurrentSkillSpec.SkillAnimName;
        curSkillAnimationName = animName;

        // During an active skill, the animation starts at once. Otherwise it cross-fades from the
        // current pose.
        if (actor.Status.IsUsingActiveSkill)
        {
            PlayAnimation(curSkillAnimationName);
        }
        else
        {
            CrossFadeAnimation(curSkillAnimationName);
        }

        // ResumeTactics in FinalizeState uses the same test. This keeps suspend and resume paired
        // only while IsUsingActiveSkill has the same value at start and at finalize.
        if (!actor.Status.IsUsingActiveSkill)
        {
            // 액티브 스킬을 사용 중이지 않을 때만 기타 AI 행동을 제한합니다.
            actor.Tactics.SuspendTactics();
        }
        PrepareUsingSkill(actor, actor.CurrentSkillSpec);

        // The coroutine runs on GameInstance and waits CastingEffectTime before it creates the
        // effect. castingEffect therefore stays null until that delay has passed.
        GameInstance.Instance.StartCoroutine(CreateCastingEffect());

        // 발동 모드가 최초 1회 발동인 경우 스타트 액션 시에 이펙트 생성
        if (actor.CurrentSkillSpec != null && actor.CurrentSkillSpec.EffectHitStartType == EffectHitStartType.One_Shot)
        {
            CreateEarlyHitEffect();
        }
    }

    private void CreateEarlyHitEffect()
    {
        // A caster whose FoeType is Enemy uses the level's EnemyActors list, and any other caster
        // uses FriendActors. Only actors in that list with IsInBattle get a hit effect placed at
        // their position. A null effect is skipped.
        List<HeroActor> targets;
        if (actor.HeroData.FoeType == ActorFoeType.Enemy)
        {
            targets = actor.ContainingLevel.EnemyActors;
        }
        else
        {
            targets = actor.ContainingLevel.FriendActors;
        }

        for (int i = 0; i < targets.Count; i++)
        {
            HeroActor targetActor = targets[i];
            if (targetActor.Status.IsInBattle)
            {
                // 매니저에서 이펙트 생성
                GameObject hitEffect = EffectProcedure.CreateSkillHitEffectObject(actor);

                if (hitEffect != null)
                {
                    hitEffect.transform.position = targetActor.Position;
                }
            }
        }
    }


    private IEnumerator CreateCastingEffect()
    {
        // 캐스팅 시간만큼 대기후
        if (actor.CurrentSkillSpec.CastingEffectTime > 0f)
        {
            yield return new WaitForSeconds(actor.CurrentSkillSpec.CastingEffectTime);
        }

        // 이펙트 생성
        string effectName = GetCastingEffectName();
        // An empty name or "none" in any letter case means the skill has no casting effect.
        if (effectName == string.Empty || effectName.ToLower() == "none")
        {
            yield break;
        }

        // The effect is placed CastingEffectDistance units along the hero's forward vector. For
        // example, a distance of 2 puts it two units in front of the hero.
        Vector3 effectPos = actor.Position + actor.Forward * actor.CurrentSkillSpec.CastingEffectDistance;
        castingEffect = EffectProcedure.CreateSkillCastingEffect(actor, effectPos, effectName);
    }

    private string GetCastingEffectName()
    {
        if (actor.CurrentSkillSpec == null)
        {
            return string.Empty;
        }

        return actor.CurrentSkillSpec.CastingEffect;
    }

    /// <summary>
    /// This state adds nothing to the animations list, so the name stored in curSkillAnimationName
    /// is polled instead of the base class's indexed lookup.
    /// </summary>
    public override void UpdateState()
    {
        if (!actor.actionControl.IsPlaying(curSkillAnimationName))
        {
            OnAnimationStop();
        }
    }

    protected override void OnAnimationStop()
    {
        actor.moveControl.StartStand();
    }

    public override void FinalizeState()
    {

        if (actor.ContainingLevel != null && actor.ContainingLevel.IsInnLevel)
        {
            GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Attack, speechEventIndex);
        }

        actor.actionControl.DeactivateWeapons();
        //스킬 캔슬
        if (actor.actionControl.IsPlaying(curSkillAnimationName))
        {
            Assets._02.Scripts.System.Dungeon.ModuleDungeonControl.IDungeonController dungeonController = ModuleDungeonControllerProcedure.DungeonControllerByPlayingStatus();
            if (dungeonController != null)
            {
                ModuleDungeonPlayingUIBase dungeonPlayingUI = (ModuleDungeonPlayingUIBase)dungeonController.GetUIController().PlayingUI;
                dungeonPlayingUI.BreakWarning(actor);
            }
            
            if (castingEffect != null)
            {
                GameObject.Destroy(castingEffect);
            }
        }

        if (!actor.Status.IsUsingActiveSkill)
        {
            // 액티브 스킬을 사용 중이지 않을 때만 기타 AI 행동을 다시 시작합니다.
            actor.Tactics.ResumeTactics();
        }
        // This removes the super armor that PrepareUsingSkill put on in StartState.
        FinalizeUsingSkill(actor);
    }

    private void PrepareUsingSkill(HeroActor hero, SkillSpec skillSpec)
    {
        hero.WearSuperArmor();
    }

    private void FinalizeUsingSkill(HeroActor hero)
    {
        //PrepareUsingSkill에서 갑옷을 입은 사람들은 갑옷을 벗습니다.
        hero.RemoveSuperArmor();
    }

    public override bool IsAttacking()
    {
        return true;
    }
}
