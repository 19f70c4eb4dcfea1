/*
 * Runs a skill that needs a warm-up, shown with the SKILLSTART_01, SKILLLOOP_01 and SKILLEND_01
 * animations. When the start animation ends, the loop animation plays. The first time the loop
 * ends, a warm-up begins: the picking count is reset, a timer coroutine runs, the hero's texture
 * starts blinking, and a notice is shown. The loop replays until the timer reports either enough
 * pickings (failure) or an elapsed PickingWaitDuration (success). Success applies the skill effect
 * and plays the end animation. Failure sends the hero to Down and adds the skill's CancelBuff.
 * FinalizeState sets isFinalized, which stops both coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Inn.Common;
using Inn.GameClient;
using Inn.Network.API.Definitions.Spec;
using UnityEngine;

public class HeroActorStateAttackWithWarmUp : HeroActorState
{
    private bool IsWarmUpStarted;
    private bool IsWarmUpDone;
    private bool IsWarmUpSuccess;
    private SkillSpec skill;
    private GameObject mainEffect;
    private GameObject loopEffect;
    private WarmUpMaterialControl materialControl;
    private FingerKickNotiControl pickingNotiControl;
    private bool isFinalized;

    public HeroActorStateAttackWithWarmUp(HeroActorStateType type, HeroActor actor)
        : base(type, actor)
    {
        animations.Add(HeroAnimationType.SKILLSTART_01);
        animations.Add(HeroAnimationType.SKILLLOOP_01);
        animations.Add(HeroAnimationType.SKILLEND_01);

        IsWarmUpStarted = false;
        IsWarmUpDone = false;
        IsWarmUpSuccess = false;

        skill = actor.CurrentSkillSpec;

        materialControl = new WarmUpMaterialControl(actor, skill, this);
        pickingNotiControl = new FingerKickNotiControl(actor);
    }

    /// <summary>
    /// ChangeSkinCoroutine polls this value. It becomes true once the warm-up finishes or the state
    /// is finalized, and the original texture is then restored.
    /// </summary>
    public bool IsMaterialChangeDone
    {
        get
        {
            return IsWarmUpDone || isFinalized;
        }
    }

    public override void StartState()
    {
        // curAnimationIndex is 0 here, so the cross-fade goes to SKILLSTART_01.
        CrossFadeAnimation(curAnimationIndex);

        actor.Tactics.SuspendTactics();

        loopEffect = null;

        actor.WearSuperArmor();

        GameInstance.Instance.StartCoroutine(CreateCastingEffect());
    }

    private IEnumerator CreateCastingEffect()
    {
        // 캐스팅 시간만큼 대기후
        if (skill.CastingEffectTime > 0f)
        {
            yield return new WaitForSeconds(actor.CurrentSkillSpec.CastingEffectTime);
        }

        // 이펙트 생성
        string effectName = skill.CastingEffect;
        if (effectName == string.Empty || effectName.ToLower() == "none")
        {
            yield break;
        }

        Vector3 effectPos = actor.Position + actor.Forward * actor.CurrentSkillSpec.CastingEffectDistance;
        EffectProcedure.CreateSkillCastingEffect(actor, effectPos, effectName);
    }

    public override void UpdateState()
    {
        string curAnimationName = ClientConstants.CharacterAnimationNames[(int)animations[curAnimationIndex]];

        if (!actor.actionControl.IsPlaying(curAnimationName))
        {
            // Each branch runs only on a frame where the current animation is no longer playing.
            // That happens when the animation finishes, or when WarmUpDone stops it early, which
            // moves the state on without waiting for the loop to end.
            switch (animations[curAnimationIndex])
            {
                case HeroAnimationType.SKILLSTART_01:
                    StartLoop();
                    break;
                case HeroAnimationType.SKILLLOOP_01:
                    CheckLoopEnd();
                    break;
                case HeroAnimationType.SKILLEND_01:
                    OnAnimationStop();
                    break;
                default:
                    break;
            }
        }
    }

    private void StartLoop()
    {
        curAnimationIndex = animations.IndexOf(HeroAnimationType.SKILLLOOP_01);
        PlayAnimation(curAnimationIndex);

        // For this skill name, a breath loop effect is created once under the hero's projectile
        // node. The null check stops later loop replays from making more.
        if (skill.SkillName == "Dragon_01_Skill_01")
        {
            if (loopEffect == null)
            {
                loopEffect = EffectProcedure.CreateBreathLoopEffect(actor);
                CommonProcedure.SetParent(actor.projectile, loopEffect.gameObject);
            }
        }
    }

    private void CheckLoopEnd()
    {
        if (!IsWarmUpStarted)
        {
            ProcessWarmUp();
        }

        // Until the timer coroutine marks the warm-up done, each time the loop ends it is
        // replayed. After that, the notice is hidden and the outcome is handled.
        if (!IsWarmUpDone)
        {
            StartLoop();
        }
        else
        {
            pickingNotiControl.Hide();
            AttackStart();
        }
    }

    private void UseSkill()
    {
        actor.actionControl.ProcessSkillEffect(actor.CurrentSkillSpec);

        curAnimationIndex = animations.IndexOf(HeroAnimationType.SKILLEND_01);
        PlayAnimation(curAnimationIndex);

        if (skill.SkillName == "Dragon_01_Skill_01")
        {
            mainEffect = EffectProcedure.CreateBreathMainEffect(actor);
            CommonProcedure.SetParent(actor.projectile, mainEffect.gameObject);
        }
    }

    protected override void OnAnimationStop()
    {
        actor.moveControl.StartStand();
    }

    public override void FinalizeState()
    {
        actor.actionControl.DeactivateWeapons();
        actor.Tactics.ResumeTactics();

        if (mainEffect != null)
        {
            GameObject.Destroy(mainEffect);
        }

        if (loopEffect != null)
        {
            GameObject.Destroy(loopEffect);
        }

        isFinalized = true;

        actor.RemoveSuperArmor();
        pickingNotiControl.Hide();

        materialControl.ReleaseResources();
    }

    public override bool IsAttacking()
    {
        return true;
    }

    private void ProcessWarmUp()
    {
        IsWarmUpStarted = true;

        // The count is reset before the timer starts, so only pickings made during this warm-up
        // count toward PickingCountToCancel.
        actor.ResetPickingCount();
        actor.StartCoroutine(WarmUpCoroutine());

        materialControl.StartToChange();
        pickingNotiControl.Show();
    }

    private void WarmUpFailed()
    {
        IsWarmUpSuccess = false;
        WarmUpDone();
    }

    private void WarmUpSuccess()
    {
        IsWarmUpSuccess = true;
        WarmUpDone();
    }

    /// <summary>
    /// Stopping the animation makes the next UpdateState see the loop as finished. CheckLoopEnd
    /// then runs right away instead of after the rest of the loop.
    /// </summary>
    private void WarmUpDone()
    {
        IsWarmUpDone = true;
        actor.actionControl.StopAnimation();
    }

    private void AttackStart()
    {
        if (loopEffect != null)
        {
            GameObject.Destroy(loopEffect);
        }

        // A failed warm-up never applies the skill effect. Changing to Down ends this state, and
        // CancelBuff is applied to the hero itself.
        if (!IsWarmUpSuccess)
        {
            actor.ChangeState(HeroActorStateType.Down);
            actor.AddBuff(skill.CancelBuff, actor);
        }
        else
        {
            UseSkill();
        }
    }

    public IEnumerator WarmUpCoroutine()
    {
        float elapsedTime = 0f;
        while (true)
        {
            if (isFinalized)
            {
                break;
            }

            elapsedTime += Time.deltaTime;

            // The cancel check runs before the time check. If both limits are reached on the same
            // frame, the warm-up fails. For example, with PickingCountToCancel 5 and
            // PickingWaitDuration 3, a fifth picking before 3 seconds have passed cancels the
            // skill.
            if (actor.PickingCount >= skill.PickingCountToCancel)
            {
                WarmUpFailed();
                break;
            }

            if (elapsedTime >= skill.PickingWaitDuration)
            {
                WarmUpSuccess();
                break;
            }

            yield return null;
        }
    }
}

/// <summary>
/// Makes the hero's main texture blink between its original texture and the skill's
/// PickingNotiMaterial texture until the warm-up state reports IsMaterialChangeDone. It then
/// restores the original texture.
/// </summary>
public class WarmUpMaterialControl
{
    private HeroActor actor;
    private SkillSpec skill;
    private HeroActorStateAttackWithWarmUp warmUpProcess;

    public WarmUpMaterialControl(HeroActor actor, SkillSpec skill, HeroActorStateAttackWithWarmUp warmUpProcess)
    {
        this.actor = actor;
        this.skill = skill;
        this.warmUpProcess = warmUpProcess;
    }

    public void StartToChange()
    {
        actor.StartCoroutine(ChangeSkinCoroutine());
    }

    private IEnumerator ChangeSkinCoroutine()
    {
        float blinkLengthMin = 0.1f;
        float blinkLength = 1f;
        float elapsedTime = 0f;

        Renderer mainRenderer = FindMainRenderer(actor);

        // The swap is made on sharedMaterial, so any other renderer using that material shows the
        // same texture. The original texture is read only after the notice texture has loaded.
        Material material = mainRenderer.sharedMaterial;
        TextureContainer textureContainer = new TextureContainer();
        yield return GameInstance.Instance.ResourceManager.StartCoroutine(GameInstance.Instance.TextureResourceManager.GetTextureCoroutine(textureContainer, skill.PickingNotiMaterial));
        Texture originalTexture = material.GetTexture("_MainTex");


        Texture effectTexture = textureContainer.Texture;
        Texture currentTexture = effectTexture;
        material.SetTexture("_MainTex", currentTexture);

        while (true)
        {
            if (warmUpProcess.IsMaterialChangeDone)
            {
                break;
            }

            // Each toggle halves the interval until it reaches the 0.1 floor. The intervals go 1,
            // then 0.5, 0.25 and 0.125, and then 0.0625 is clamped to 0.1, which stays. The frame
            // that toggles resets elapsedTime and does not add deltaTime.
            if (elapsedTime >= blinkLength)
            {
                elapsedTime = 0f;

                if (blinkLength > blinkLengthMin)
                {
                    blinkLength /= 2f;

                    if (blinkLength < blinkLengthMin)
                    {
                        blinkLength = blinkLengthMin;
                    }
                }

                if (currentTexture == effectTexture)
                {
                    currentTexture = originalTexture;
                }
                else
                {
                    currentTexture = effectTexture;
                }

                material.SetTexture("_MainTex", currentTexture);
            }
            else
            {
                elapsedTime += Time.deltaTime;
            }

            yield return null;
        }

        // This runs after the loop breaks, so the original texture is put back whether the warm-up
        // succeeded, failed or was finalized.
        material.SetTexture("_MainTex", originalTexture);
    }

    private Renderer FindMainRenderer(HeroActor actor)
    {
        var transforms = actor.gameObject.GetComponentsInChildren<Transform>();
        foreach (var t in transforms)
        {
            // The main renderer is the first child transform whose name equals the hero spec's
            // PrefabName. If none matches, null is returned.
            if (t.name == actor.HeroActorSpec.PrefabName)
            {
                return t.GetComponent<Renderer>();
            }
        }

        return null;
    }

    public void ReleaseResources()
    {
        // The notice texture is unloaded by the same name that ChangeSkinCoroutine loaded it with.
        GameInstance.Instance.TextureResourceManager.UnloadTexture(skill.PickingNotiMaterial);
    }
}
