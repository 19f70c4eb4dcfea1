/*
 * Handles a tap on enemies during combat. CheckFingerKick scans the raycast hits for a pickable,
 * living enemy hero, then FingerKick checks the dungeon's finger kick gauge and passes the target
 * to either the bomb goblin path or the general enemy path. Both paths briefly attach the user's
 * actor to the target's level, move it under the current camera, spend the gauge, play the hit,
 * and then detach it. SetContainingLevel has to run before SetUserPosition, because the position
 * is read from the user actor's containing level.
 */
using System;
using Inn.Network.API.Definitions.Types;
using UnityEngine;
using Assets._02.Scripts.System.Dungeon.ModuleDungeonControl;

public class FingerKickProcedure
{
    /// <summary>
    /// Hits are checked in array order. Non-hero and unpickable boxes are skipped. The first living
    /// enemy that passes every check gets the kick, and the isFingerKick flag then ignores every
    /// later hit, even when the gauge turns out to be empty.
    /// </summary>
    public static void CheckFingerKick(RaycastHit[] hits)
    {
        bool isFingerKick = false;

        for (int i = 0; i < hits.Length; i++)
        {
            PickingHitBox box = hits[i].collider.gameObject.GetComponent<PickingHitBox>();
            if (box == null)
            {
                continue;
            }
            if (box.Type != PickingHitBox.PickingObjectType.HeroActor)
            {
                continue;
            }
            if (!box.AttachedActor.Status.IsPickable)
            {
                continue;
            }

            // This is a return, not a continue. Any pickable hero in a non-combat level ends the
            // whole scan, even if an enemy appears later in the array.
            if (!box.AttachedActor.ContainingLevel.IsLevelForCombat)
            {
                return;
            }

            if (box.AttachedActor.HeroData.FoeType != ActorFoeType.Enemy)
            {
                continue;
            }

            if (box.AttachedActor.AmIAlive && !isFingerKick)
            {
                // When the dungeon type blocks the kick, the scan ends instead of trying later
                // hits.
                if (IsFingerBlockedByDungeonType(box.AttachedActor))
                {
                    return;
                }

                isFingerKick = true;
                FingerKick(box.AttachedActor, hits[i].point);
            }
        }
    }

    /// <summary>
    /// Returns true, meaning blocked, when the target has no level, or when the stage is an arena
    /// battle and its auto battle flag is on. Every other case returns false.
    /// </summary>
    private static bool IsFingerBlockedByDungeonType(HeroActor target)
    {
        LevelData level = target.ContainingLevel;
        if (level == null)
        {
            return true;
        }

        if (level.Stage.StageSpec.Type == StageType.ArenaBattle)
        {
            ArenaBattleDungeonPlayingUI control =
                MainViewTargetGroupController.Instance.ScenarioDungeonView.ArenaBattleDungeonPlayingUI;
            if (control.BattleUIController.AutoBattleFlag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Pick runs as soon as the gauge can be used, even if neither branch below then acts. The
    /// gauge itself is only spent inside the two branch methods.
    /// </summary>
    private static void FingerKick(HeroActor target, Vector3 hitPoint)
    {
        if (!CheckFingerGauge(target))
        {
            return;
        }

        target.Pick();

        // The bomb goblin branch runs whatever the battle state is. Other enemies are only kicked
        // while both the level section and the target are in battle.
        if (target.HeroData.HeroSpec.UniqueName == "BombGoblin_01")
        {
            FingerKickOnBombGoblin(target, hitPoint);
        }
        else if (target.ContainingLevel.Status.IsSectionInBattle &&
                 target.Status.IsInBattle)
        {
            FingerKickOnEnemies(target, hitPoint);
        }
    }

    private static void FingerKickOnBombGoblin(HeroActor target, Vector3 hitPoint)
    {
        // Without a picking notification control, this returns before the gauge is spent, although
        // Pick has already run.
        if (!target.HasPickingNotiControl())
        {
            return;
        }

        // Targeting and level attachment come before SetUserPosition, which reads the user actor's
        // containing level.
        GameInstance.Instance.User.Actor.TargetChange(target);
        GameInstance.Instance.User.Actor.SetContainingLevel(target.ContainingLevel);
        SetUserPosition();
        UseFingerGauge(target);

        GameInstance.Instance.User.Actor.skillHandler.SetFingerKickHitPosition(hitPoint);
        GameInstance.Instance.User.Actor.skillHandler
            .CreateHitEffect(target, GameInstance.Instance.User.Actor.CurrentSkillSpec);
        GameInstance.Instance.User.Actor.skillHandler
            .CreateHitSound(GameInstance.Instance.GlobalObjects.SoundControl.transform.position,
                GameInstance.Instance.User.Actor.CurrentSkillSpec, false);

        // After the hit effect and sound, the goblin gets its own finger-cancel check.
        BombGoblinActorControl.CheckFingerCancel(target);

        // Detaches the user's actor from the level it was attached to for this kick.
        GameInstance.Instance.User.Actor.RemoveContainingLevel();
    }

    private static void FingerKickOnEnemies(HeroActor target, Vector3 hitPoint)
    {
        GameInstance.Instance.User.Actor.TargetChange(target);
        GameInstance.Instance.User.Actor.SetContainingLevel(target.ContainingLevel);
        SetUserPosition();
        UseFingerGauge(target);
        UseFingerSkill(hitPoint);

        GameInstance.Instance.User.Actor.RemoveContainingLevel();
    }

    /// <summary>
    /// Keeps the camera's x and z but takes y from the level rendering. For example, a camera at
    /// (3, 10, -5) with the level at y 0 places the user at (3, 0, -5). It needs ContainingLevel to
    /// be set first.
    /// </summary>
    private static void SetUserPosition()
    {
        Vector3 position = GameInstance.Instance.CameraManager.GetCurrentViewCamera().transform.position;

        position.y =
            GameInstance.Instance.User.Actor.ContainingLevel.LvRendering.transform.position.y;

        GameInstance.Instance.User.Actor.SetPosition(position);
    }

    /// <summary>
    /// The hit position is stored before the skill handler runs, so the skill uses this tap's
    /// point.
    /// </summary>
    private static void UseFingerSkill(Vector3 hitPoint)
    {
        GameInstance.Instance.User.Actor.skillHandler.SetFingerKickHitPosition(hitPoint);
        GameInstance.Instance.User.Actor.skillHandler.HeroActor_SkillHandler();
    }

    /// <summary>
    /// Looks up the dungeon controller from the target's stage type and spends one use of its
    /// finger kick gauge.
    /// </summary>
    private static void UseFingerGauge(HeroActor target)
    {
        IDungeonController controller =
            ModuleDungeonControllerProcedure.DungeonControllerByStageType(target.ContainingLevel.Stage.StageSpec.Type);
        controller.GetUIController().PlayingUI.FingerKickGauge.Use();
    }

    /// <summary>
    /// Reports whether the gauge of the dungeon controller for the target's stage type can
    /// currently be used.
    /// </summary>
    private static bool CheckFingerGauge(HeroActor target)
    {
        IDungeonController controller =
            ModuleDungeonControllerProcedure.DungeonControllerByStageType(target.ContainingLevel.Stage.StageSpec.Type);
        if (controller.GetUIController().PlayingUI.FingerKickGauge.CanUse)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
