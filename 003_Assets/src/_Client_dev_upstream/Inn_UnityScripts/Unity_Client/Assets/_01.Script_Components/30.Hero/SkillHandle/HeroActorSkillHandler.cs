/*
 * Per-hero component that runs the current skill's logic and produces hit feedback. Init binds the
 * actor and creates the hit-effect, logical-hit, heal, projectile and buff helpers, so it has to
 * run first. HeroActor_SkillHandler notifies the dungeon UI when an active skill is in use, runs
 * the optional callback and the handler that SkillHandler selects, and then constructs a
 * CarpetEffect. The hit methods place a visual at the target's hit position, or at the stored
 * finger-kick position for the user's own actor, and play a sound; the fake variants choose an
 * eye-candy type from the hero's training line index.
 */
using UnityEngine;
using System;
using Inn.Network.API.Definitions.Spec;
using Assets._02.Scripts.System.Dungeon.ModuleDungeonControl;
using gartaVel.Engine.Log;

public class HeroActorSkillHandler : MonoBehaviour {
    public HitEffectHandler HitEffectHandler {
        get;
        private set;
    }

    public SkillLogicalHit SkillLogicalHit {
        get;
        private set;
    }
  
    private SkillHeal skillHeal;
    private SkillProjectile skillProjectile;

    private HeroActor ownerActor;
    public SkillHandlerBuffControl BuffControl;

    private Action onSkillHandlerCalled;

    /// <summary>
    /// Only one callback is held, and setting a new one replaces the old.
    /// </summary>
    public void Set_OnSkillHandlerCalled(Action action) {
        onSkillHandlerCalled = action;
    }

    internal void Clear_OnSkillHandlerCalled() {
        onSkillHandlerCalled = null;
    }

    /// <summary>
    /// Used by CreateHitEffect only when the owner is the user's actor, lowered there by 1.47.
    /// </summary>
    Vector3 fingerKickHitPosition;
    public void SetFingerKickHitPosition(Vector3 worldPos) {
        fingerKickHitPosition = worldPos;
    }

    public void Init(HeroActor actor) {
        this.ownerActor = actor;

        this.HitEffectHandler = new HitEffectHandler(actor);
        this.SkillLogicalHit = new SkillLogicalHit();
        this.skillHeal = new SkillHeal();
        this.skillProjectile = new SkillProjectile();
        this.BuffControl = new SkillHandlerBuffControl(actor);
    }

    /// <summary>
    /// for hand-made networking
    /// </summary>
    public void ShowSkillMiss () {
        if (null != DamageTextManager.Manager) {
            DamageTextManager.Manager.CreateText(ownerActor.HeroData, DamageText.Type.TextMiss);
        }
    }

    void CreateCarpet () {
        // The object is not kept here; its constructor starts the coroutine that does the work,
        // and a skill without a carpet spec does nothing.
        new CarpetEffect(ownerActor, ownerActor.CurrentSkillSpec);
    }

    public void HeroActor_SkillHandler() {
        if (null == ownerActor.CurrentSkillSpec)
            return;

        if(ownerActor.Status.IsUsingActiveSkill == true) {
            // The UI chain is found from the stage type of the hero's current level.
            IDungeonController controller = ModuleDungeonControllerProcedure.DungeonControllerByStageType(ownerActor.ContainingLevel.Stage.StageSpec.Type);
            ModuleDungeonPlayingUIBase playingUI = controller.GetUIController().PlayingUI;
            ModuleDungeonHeroSkillControlUI heroActiveSkillBtn = playingUI.BattleUIController;
            heroActiveSkillBtn.OnHeroSkillFire(ownerActor.HeroData);
        }

        UseSkill();
        CreateCarpet();
    }

    void UseSkill() {
        if (this.onSkillHandlerCalled != null) {
            this.onSkillHandlerCalled();
        }

        // None returns before any logging. Attack, StatChange and AttackArea all make the same
        // logical-hit call; unknown values are only logged.
        switch (ownerActor.CurrentSkillSpec.SkillHandler) {
            case SkillHandler.None:     return;
            case SkillHandler.Attack:     SkillLogicalHit.LogicalHitOnTarget(ownerActor, ownerActor.ActionTargetActor, ownerActor.CurrentSkillSpec, true);       break;
            case SkillHandler.Heal:       skillHeal.Heal(ownerActor, true);                           break;
            case SkillHandler.Projectile: skillProjectile.ProcessStraightProjectile(ownerActor);      break;
            case SkillHandler.StatChange: SkillLogicalHit.LogicalHitOnTarget(ownerActor, ownerActor.ActionTargetActor, ownerActor.CurrentSkillSpec, true); break;
            case SkillHandler.AttackArea: SkillLogicalHit.LogicalHitOnTarget(ownerActor, ownerActor.ActionTargetActor, ownerActor.CurrentSkillSpec, true); break;
            case SkillHandler.PiercingProjectile: skillProjectile.ProcessStraightPiercingProjectile(ownerActor); break;

            default:
                LoggerLT.Error("[SkillHandler] not implemented : " + ownerActor.CurrentSkillSpec.SkillHandler.ToString());
                break;
        }
    }

    public void CreateHitEffectAndSound (HeroActor target, SkillSpec skill, bool isCriticalHit) {

        Vector3 targetPos = CreateHitEffect(target, skill);

        // For the user's first active skill, the sound plays at the sound control's position,
        // while the effect stays at the hit position.
        if(skill == GameInstance.Instance.User.HeroSkill.ActiveSkills[0]) {
            targetPos = GameInstance.Instance.GlobalObjects.SoundControl.transform.position;
        }

        CreateHitSound(targetPos, skill, isCriticalHit);
    }

    public Vector3 CreateHitEffect (HeroActor target, SkillSpec skill) {
        Vector3 targetPos = HitEffectHandler.GetHitPosition(target);

        if(ownerActor == GameInstance.Instance.User.Actor) {
            targetPos = fingerKickHitPosition;
            targetPos.y -= 1.47f;
        }

        HitEffectHandler.AddSkillHitEffect(target, targetPos);

        // shake the camera
        float duration = skill.CameraShakeDuration;
        if (duration > 0) {
            GameInstance.Instance.CameraManager.SetShaking(ScreenType.ScenarioDungeon, duration, skill.CameraShakeStrength);
        }

        return targetPos;
    }

    public void CreateHitSound(Vector3 position, SkillSpec skill, bool isCriticalHit) {
        ownerActor.soundControl.HitSound(position, skill, isCriticalHit);
    }

    public void CreateFakeHitEffectAndSound (HeroActor target, SkillSpec skill) {
        var type = PickingHitBox.PickingObjectType.Eyecandy1;

        var trainingLineIndex = GameInstance.Instance.PlayerData.TrainingDataManager.GetTrainingLineIndex(ownerActor.HeroData);
        // A training line index of 1 or less picks Eyecandy1, and anything higher, such as 2,
        // picks Eyecandy2.
        if(trainingLineIndex <= 1) {
            type = PickingHitBox.PickingObjectType.Eyecandy1;
        } else {
            type = PickingHitBox.PickingObjectType.Eyecandy2;
        }

        Vector3 targetPos = CreateFakeHitEffect(target, type);

        CreateFakeHitSound(targetPos, type);
    }

    private Vector3 CreateFakeHitEffect (HeroActor target, PickingHitBox.PickingObjectType type) {
        Vector3 targetPos = HitEffectHandler.GetHitPosition(target);

        // The height offset applies only to the HitMelee_01 hit effect.
        if (ownerActor.CurrentSkillSpec.EffectHit == "HitMelee_01")
            targetPos.y -= 1.47f;

        HitEffectHandler.AddSkillHitEffect(target, targetPos);

        target.ContainingLevel.LvRendering.OnEyeCandyClicked(type, targetPos);

        return targetPos;
    }

    public void CreateFakeHitSound(Vector3 position, PickingHitBox.PickingObjectType type) {
        SoundSourceAndVolume SoundAndVolume = null;
        // A sound plays only if this picking type has one registered.
        if (ownerActor.ContainingLevel.LvRendering.soundControl.pickingSounds.TryGetValue(type, out SoundAndVolume)) {
            SoundAndVolume.sound.PlayMusicOneShotAt(position);
        }
    }
}
