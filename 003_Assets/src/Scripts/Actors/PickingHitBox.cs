using UnityEngine;

/// <summary>
/// A collider the user can tap: on a hero, a prop or a part of a level (flag, eye candy, button ...).
/// FingerProcedure finds it under the tap and hands the tap to the actor it belongs to.
/// </summary>
public class PickingHitBox : MonoBehaviour
{
    public enum PickingObjectType
    {
        HeroActor,
        PropActor,
        LevelFlag,
        PvpInn,
        Eyecandy1,
        Eyecandy2,
        Eyecandy3,
        Eyecandy4,
        Eyecandy5,
        Eyecandy6,
        Eyecandy7,
        Eyecandy8,
        Eyecandy9,
        Eyecandy10,
        Anvil,
        UIButton1,
        UIButton2,
    }

    public PickingObjectType Type;

    public HeroActor AttachedActor;
    public PropActor AttachedPropActor;
    public LevelActor AttachedLevelActor;

    void Awake()
    {
        // The actor the box belongs to is the one above it
        switch (Type)
        {
            case PickingObjectType.HeroActor:
                if (AttachedActor == null)
                    AttachedActor = GetComponentInParent<HeroActor>();
                break;
            case PickingObjectType.PropActor:
                if (AttachedPropActor == null)
                    AttachedPropActor = GetComponentInParent<PropActor>();
                break;
            default:
                if (AttachedLevelActor == null)
                    AttachedLevelActor = GetComponentInParent<LevelActor>();
                break;
        }
    }
}
