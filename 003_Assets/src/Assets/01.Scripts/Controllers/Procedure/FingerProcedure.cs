/*
 * Handles taps outside combat, such as in the inn. CheckInnClick has GetPickingType choose a
 * single target box from the raycast hits, and PickingByCase then acts on that box according to
 * its type. Picked heroes get a red outline and may have their click event invoked. They also get
 * a picking animation, sound and speech through PickingHeroActorBehavior. Level objects and props
 * forward the hit to their own handlers.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class FingerProcedure
{
    /// <summary>
    /// Boxes whose actor or prop is not pickable are filtered out. Noblesse heroes are only
    /// gathered into NoblesseBoxes and never become the target, and the first other box in array
    /// order wins. hitPosition is assigned before any filtering, so it ends holding the point of
    /// the last hit. For hits [A, B] with target A, it returns B's point.
    /// </summary>
    private static void GetPickingType(RaycastHit[] hits, out List<PickingHitBox> NoblesseBoxes,
        out Vector3 PenalizedHeroHitPos, out PickingHitBox targetBox,
        out Vector3 hitPosition)
    {
        NoblesseBoxes = new List<PickingHitBox>();
        PenalizedHeroHitPos = Vector3.zero;
        targetBox = null;
        hitPosition = Vector3.zero;

        for (int i = 0; i < hits.Length; i++)
        {
            hitPosition = hits[i].point;

            PickingHitBox box = hits[i].collider.gameObject.GetComponent<PickingHitBox>();
            if (box == null)
            {
                continue;
            }

            if (box.AttachedActor != null && box.AttachedActor.Status.IsPickable == false)
            {
                continue;
            }

            if (box.AttachedPropActor != null && box.AttachedPropActor.Status.IsPickable == false)
            {
                continue;
            }

            // Only the first qualifying non-Noblesse box is kept, so later hits cannot replace it.
            if (box.Type == PickingHitBox.PickingObjectType.HeroActor)
            {
                if (box.AttachedActor.HeroData.FoeType == ActorFoeType.Noblesse)
                {
                    NoblesseBoxes.Add(box);
                }
                else
                {
                    if (targetBox == null)
                    {
                        targetBox = box;
                    }
                }
            }
            else
            {
                if (targetBox == null)
                {
                    targetBox = box;
                }
            }
        }
    }

    /// <summary>
    /// Party heroes always get the full reaction. Other heroes react only in non-combat levels, so
    /// in a combat level this case does nothing for them.
    /// </summary>
    private static void PickingByCase(PickingHitBox targetBox, Vector3 hitPosition)
    {
        switch (targetBox.Type)
        {
            case PickingHitBox.PickingObjectType.HeroActor:
                if (targetBox.AttachedActor.HeroData.FoeType == ActorFoeType.Party)
                {
                    ShowPickingOutline(targetBox.AttachedActor);
                    targetBox.AttachedActor.UserClickEvent.Invoke();
                    PickingHeroActorBehavior(targetBox.AttachedActor);
                }
                else if (targetBox.AttachedActor.HeroData.IsHired == false)
                {
                    if (targetBox.AttachedActor.ContainingLevel.IsLevelForCombat == false)
                    {
                        ShowPickingOutline(targetBox.AttachedActor);
                        // Monster heroes get the outline and animation but no click event.
                        if (targetBox.AttachedActor.HeroData.HeroSpec.BaseFoeType == ActorFoeType.Monster)
                        {
                        }
                        else
                        {
                            targetBox.AttachedActor.UserClickEvent.Invoke();
                        }

                        PickingHeroActorBehavior(targetBox.AttachedActor);
                    }
                }
                else
                {
                    if (targetBox.AttachedActor.ContainingLevel.IsLevelForCombat == false)
                    {
                        ShowPickingOutline(targetBox.AttachedActor);
                        targetBox.AttachedActor.UserClickEvent.Invoke();
                        PickingHeroActorBehavior(targetBox.AttachedActor);
                    }
                }

                break;

            case PickingHitBox.PickingObjectType.LevelFlag:
            case PickingHitBox.PickingObjectType.PvpInn:
            case PickingHitBox.PickingObjectType.UIButton1:
            case PickingHitBox.PickingObjectType.UIButton2:
            case PickingHitBox.PickingObjectType.Eyecandy1:
            case PickingHitBox.PickingObjectType.Eyecandy2:
            case PickingHitBox.PickingObjectType.Eyecandy3:
            case PickingHitBox.PickingObjectType.Eyecandy4:
            case PickingHitBox.PickingObjectType.Eyecandy5:
            case PickingHitBox.PickingObjectType.Eyecandy6:
            case PickingHitBox.PickingObjectType.Eyecandy7:
            case PickingHitBox.PickingObjectType.Eyecandy8:
            case PickingHitBox.PickingObjectType.Eyecandy9:
            case PickingHitBox.PickingObjectType.Eyecandy10:
            case PickingHitBox.PickingObjectType.Anvil:
                // Every level-object type shares one handler, which receives the box and the hit
                // position.
                targetBox.AttachedLevelActor.OnPickingBoxHit(targetBox, hitPosition);
                break;

            case PickingHitBox.PickingObjectType.PropActor:
                // Pickability is checked again here, although GetPickingType has already filtered
                // on it.
                if (targetBox.AttachedPropActor.Status.IsPickable)
                {
                    targetBox.AttachedPropActor.OnPickingBoxHit(targetBox);
                }

                break;

            default:
                break;
        }
    }

    private static void ShowPickingOutline(Actor actor)
    {
        actor.MaterialControl.OutlineControl.ShowPickingOutlineWithDuration(Color.red, 0.4f, 0.05f);
    }

    public static void CheckInnClick(RaycastHit[] hits)
    {
        // A null or empty hit array returns at once.
        if (hits == null || hits.Length == 0) return;

        List<PickingHitBox> NoblesseBoxes;
        Vector3 PenalizedHeroHitPos;
        PickingHitBox targetBox;
        Vector3 hitPosition;

        GetPickingType(hits, out NoblesseBoxes, out PenalizedHeroHitPos, out targetBox,
            out hitPosition);

        // When every hit was filtered out or was a Noblesse hero, nothing is picked.
        if (targetBox == null)
        {
            return;
        }
        
        PickingByCase(targetBox, hitPosition);
    }

    private static void PickingHeroActorBehavior(HeroActor actor)
    {
        // StartPickingAnimation gets true for every hero whose base foe type is not Monster.
        var isFoe = (actor.HeroData.HeroSpec.BaseFoeType == ActorFoeType.Monster);
        CreatePickingSound(actor);
        actor.actionControl.StartPickingAnimation(!isFoe);

        // The index returned by the starting speech check is passed to the terminating check,
        // pairing the two for the same picking event.
        int index = GameInstance.Instance.SpeechGenerator.CheckSpeechOnStartingEvent(actor, SpeechType.Picking);
        GameInstance.Instance.SpeechGenerator.CheckSpeechOnTerminatingEvent(actor, SpeechType.Picking, index);
    }

    /// <summary>
    /// Attaches the user's actor to the target's level only while the sound plays, then detaches
    /// it. The sound comes from the user's first active skill, so ActiveSkills must hold at least
    /// one entry.
    /// </summary>
    private static void CreatePickingSound(HeroActor target)
    {
        GameInstance.Instance.User.Actor.SetContainingLevel(target.ContainingLevel);
        GameInstance.Instance.User.Actor.soundControl.HitSound(
            GameInstance.Instance.GlobalObjects.SoundControl.transform.position,
            GameInstance.Instance.User.HeroSkill.ActiveSkills[0],
            false);
        GameInstance.Instance.User.Actor.RemoveContainingLevel();
    }
}
