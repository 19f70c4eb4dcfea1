/*
 * Lobby actor for the owner's room. On start it gives the two door managers their left and right
 * open clips, scans its transform hierarchy for the gate point, adds smoke effects and loads
 * reservation line data. Idle play also starts or stops a looping cloud clip. A flag click swings
 * the flag and opens the inn management window.
 */
using Assets._02.Scripts.InnCustomizing.FloorReinforces.UI;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class InnOwnerRoom_01_Actor : LevelActor
{
    LevelFeatureDoor doorFeature;

    /// <summary>
    /// Set in StartChild to the last active transform named "GatePoint", since the loop never
    /// breaks. It stays null if there is no such transform.
    /// </summary>
    public GameObject DimensionGatePos { get; private set; }

    protected override string AnimationNameForLevelFlagSwing
    {
        get { return "InnOwnerRoom_01_Title_Idle_01"; }
    }

    protected override void StartChild()
    {
        doorFeature = GetFeature<LevelFeatureDoor>(LevelFeatureType.Door);
        doorFeature.DoorManagers[0].DoorAnimation = LevelActorAnimation.Create(this, "InnOwnerRoom_01_DoorL_OpenStart_01", "InnOwnerRoom_01_DoorL_OpenEnd_01");
        doorFeature.DoorManagers[1].DoorAnimation = LevelActorAnimation.Create(this, "InnOwnerRoom_01_DoorR_OpenStart_01", "InnOwnerRoom_01_DoorR_OpenEnd_01");
        Transform[] transforms = this.gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform target in transforms)
        {
            if (target.name == "GatePoint")
            {
                DimensionGatePos = target.gameObject;
            }
        }

        CreateSmokestack();
        LoadReservationLineData();
    }

    public override void PlayIdleAnimation(bool isPlay)
    {
        base.PlayIdleAnimation(isPlay);
        string name = "InnOwnerRoom_01_Basic_Cloud_01";
        // The cloud clip is handled only when this Animation has a state with that name. Otherwise
        // only the base idle runs.
        if (GetComponent<Animation>()[name] != null)
        {
            if (isPlay)
            {
                BlendDelayedAnimation(name, 0.0f, 0.05f);
                // The wrap mode is set after blending so the cloud keeps repeating.
                GetComponent<Animation>()[name].wrapMode = WrapMode.Loop;
            }
            else
            {
                GetComponent<Animation>().Stop(name);
            }
        }
    }

    public override void OnFlagClicked()
    {
        SwingLevelFlagImmediately();
        UiWinInnManagement.Create();
    }

    protected void CreateSmokestack()
    {
        // Each active transform named effect_Smokestack_01 gets its own smoke. If there are none,
        // no smoke is created.
        foreach (Transform res in this.gameObject.GetComponentsInChildren<Transform>())
        {
            if (res.name == "effect_Smokestack_01")
            {
                CreateSmokestack(res.gameObject);
            }
        }
    }

    private void CreateSmokestack(GameObject parent)
    {
        ParticleSystem partSys = EffectProcedure.CreateInnOwnerRoomSmoke(this, parent);
        // The particle object is registered as a rendered prop of this actor.
        AddRenderedProp(partSys.gameObject);
    }
}
