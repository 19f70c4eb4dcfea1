/*
 * Drives a placed prop in a level. It positions and scales the prop and runs its start and loop
 * animation. It removes the prop on a timer, after a chosen animation stops, or when its particle
 * system dies, and it reacts to clicks through a swappable handler. Init must run first, because
 * it sets the containing level, starts sound loading and registers the prop for rendering. Each
 * click handler flags itself so it acts once, plays Hit_01 and lets the prop remove itself when
 * that animation stops.
 */
using GameDataEnums;
using UnityEngine;

public class PropActor : Actor
{
    public PropActorActionControl actionControl;
    public PropActorSoundControl soundControl;
    public PropActorMoveControl moveControl;

    public PropActorSpec PropActorSpec;

    public PropAnimationType actorState;
    public PropAnimationType ActorState { get { return actorState; } }

    public GameObject effectMainPrefab;

    public bool isPicked = false;

    public bool destroySelf = false;
    public float selfDestroyTime = 0f;
    bool destroySelfAfterAnimation = false;
    /// <summary>
    /// Animation state the prop must be in, and no longer playing, before it destroys itself; it is
    /// read only while destroySelfAfterAnimation is set.
    /// </summary>
    PropAnimationType destroySelfAnimation;

    public ParticleSystem particle;

    /// <summary>
    /// Current vertex alpha and its per-frame step for the pulsing effect of BuffDefence_01.
    /// </summary>
    float colorB;
    float colorBDelta;

    public delegate void UserClickEventDelegate();
    public UserClickEventDelegate UserClickEvent;

    /// <summary>
    /// Once-only guards, one per click handler, so repeated clicks during the hit animation are
    /// ignored.
    /// </summary>
    bool adsPropClicked = false;
    bool eventItemClicked = false;
    bool goldPropClicked = false;
    bool gemPropClicked = false;

    public void Init(GameObject parent, Vector3 pos, Vector3 angle, LevelData lvData)
    {
        InitBase();

        CommonProcedure.SetParentWithoutRotation(parent, this.gameObject);

        SetContainingLevel(lvData);

        if (moveControl != null)
            moveControl.Init();

        // Sound loading runs as a coroutine on this component, so it may still be in progress when
        // Init returns.
        StartCoroutine(soundControl.Init(PropActorSpec.SoundCount, PropActorSpec.SoundNames));

        particle = this.gameObject.GetComponent<ParticleSystem>();

        this.gameObject.transform.position = pos;

        // Particle props keep their prefab rotation and add the given angle to it, while other
        // props take the angle as their absolute rotation.
        if (particle != null)
        {
            //yRot rotates emitter
            this.gameObject.transform.eulerAngles += angle;
        }
        else
        {
            this.gameObject.transform.eulerAngles = angle;
        }

        Status.SetIsPickable(false);

        // Combat levels shrink props to 70 percent of the spec scale, so a ModelScale of 2 becomes
        // 1.4 on each axis.
        if (lvData.IsLevelForCombat)
        {
            var scale = 0.7f * PropActorSpec.ModelScale;
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            var scale = PropActorSpec.ModelScale;
            transform.localScale = new Vector3(scale, scale, scale);
        }

        // Only animated props without particles start the START_01 sequence; the action control
        // then moves them on to LOOP_01.
        if (particle == null && this.gameObject.GetComponent<Animation>() != null)
        {
            actionControl.StartBegin();
        }

        if (this.PropActorSpec.UniqueName == "BuffDefence_01")
        {
            ColorEffectInit();
        }

        ContainingLevel.LvRendering.AddRenderedProp(gameObject);
    }

    private void Update()
    {
        // The countdown uses scaled frame time; SetSelfDestroyTime also schedules a real-time
        // event that zeroes it, so whichever comes first ends the prop.
        if (destroySelf)
        {
            selfDestroyTime -= Time.deltaTime;

            if (selfDestroyTime <= 0.0f)
            {
                Destroy();
                return;
            }
        }

        if (CheckDestroySelfAfterAnimation())
            return;

        // A particle prop removes its whole object once the system has no live particles left.
        if (particle != null)
        {
            if (particle.IsAlive() == false)
            {
                GameObject.Destroy(this.gameObject);
                return;
            }
        }

        if (PropActorSpec.UniqueName == "BuffDefence_01")
        {
            ColorEffectUpdate();
            ColorDeltaUpdate();
        }
    }

    private bool CheckDestroySelfAfterAnimation()
    {
        if (destroySelfAfterAnimation)
        {
            if (ActorState == destroySelfAnimation)
            {
                if (this.gameObject.GetComponent<Animation>().isPlaying == false)
                {
                    Destroy();
                    return true;
                }
            }
        }

        return false;
    }

    public void ChangeState(PropAnimationType newState)
    {
        if (actorState == newState) // prevent playing same animation sequence
            return;

        // The enum value indexes the name table, so each PropAnimationType needs a matching entry
        // at its position.
        var anim = ClientConstants.PropAnimationNames[(int)newState];
        actionControl.PlayAnimation(anim);
        actorState = newState;
    }

    /// <summary>
    /// Forwards the hit to whichever handler one of the Set…Handler methods assigned.
    /// </summary>
    public void OnPickingBoxHit(PickingHitBox hitBox)
    {
        UserClickEvent();
    }

    public void ShowMainEffect()
    {
        var effectName = PropActorSpec.EffectMain;

        // The literal none, in any letter case, means the prop has no main effect; a failed lookup
        // is logged and leaves the field as it was.
        if (effectName.ToLower() != "none")
        {
            try
            {
                effectMainPrefab = GameInstance.Instance.PropActorEffectPreloader.GetEffect(effectName);
            }
            catch (System.Exception)
            {
                DebugLath.LogError("Failed to load resource : " + effectName);
            }
        }

        if (effectMainPrefab == null)
            return;

        CommonProcedure.SetParent(this.gameObject, effectMainPrefab.gameObject);
        effectMainPrefab.transform.localPosition = Vector3.zero;
    }

    public override void Destroy()
    {
        if (effectMainPrefab != null)
            Destroy(effectMainPrefab);

        Destroy(gameObject);
    }

    public void DestroySelfAfterAnimation(PropAnimationType aniType)
    {
        destroySelfAfterAnimation = true;
        destroySelfAnimation = aniType;
    }

    public void SetSelfDestroyTime(float time)
    {
        selfDestroyTime = time;
        destroySelf = true;

        // Seconds are turned into milliseconds for the real-time event, so 1.5 schedules it 1500
        // ms from now.
        GameInstance.Instance.RealTimeEventManager.RegisterInstantEvent(TimeManager.Now().AddMilliseconds((double)(selfDestroyTime * 1000.0f)),
            () =>
            {
                selfDestroyTime = 0.0f;
            });
    }

    public void DestroyImmediately()
    {
        destroySelf = true;
        selfDestroyTime = 0.0f;
        Destroy();
    }

    void ColorEffectUpdate()
    {
        // Reading filter.mesh gives each renderer its own mesh copy, so writing the colors back
        // affects only this prop; a mesh without vertex colors has an empty array and stays
        // unchanged.
        MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();

        foreach (MeshFilter filter in filters)
        {
            Mesh mesh = filter.mesh;
            Color[] colors = mesh.colors;

            for (int i = 0; i < colors.Length; ++i)
                colors[i].a = colorB;

            mesh.colors = colors;
        }
    }

    /// <summary>
    /// Alpha bounces between 0 and 1 in steps of 0.05: from 1.0 it falls to 0.95, 0.90 and so on,
    /// and turns back up once it reaches or passes 0, so each half-cycle takes roughly 20 frames.
    /// </summary>
    void ColorDeltaUpdate()
    {
        if (colorB >= 1.0f)
            colorBDelta = -0.05f;
        else if (colorB <= 0.0f)
            colorBDelta = 0.05f;

        colorB = colorB + colorBDelta;
    }

    void ColorEffectInit()
    {
        colorB = 1.0f;
        colorBDelta = 0.05f;
    }

    public void SetDefaultClickEventHandler()
    {
        UserClickEvent = OnDefaultPropClicked;
    }

    public void SetClickAdvertisementHandler()
    {
        UserClickEvent = OnAdsPropClicked;
    }
    
    public void SetClickItemCollectHandler()
    {
        UserClickEvent = OnEventPropClicked;
    }
    
    public void SetClickGoldPropCollectHandler()
    {
        UserClickEvent = OnGoldPropClicked;
    }

    public void SetClickGemPropCollectHandler()
    {
        UserClickEvent = OnGemPropClicked;
    }

    void OnAdsPropClicked()
    {
        if (!adsPropClicked)
        {
            var mainQuestDataManager = GameInstance.Instance.PlayerData.MainQuestDataManager;

            // COMMENT: 경험치 미션 클리어 체크
            var mainQuestType = GameInstance.Instance.PlayerData.MainQuestDataManager.CurrentInstanceID;
            var questSpec = mainQuestDataManager.CurrentQuestSpec;
            // Progress counts only during an emergency quest whose mission is clicking props, and
            // it stops once the clear count is reached.
            if (questSpec != null &&
                questSpec.RequestType == Inn.Network.API.Definitions.Spec.PubRequestType.EmergencyQuest &&
                mainQuestType != 0 &&
                questSpec.PlayingSpec.MissionType == Inn.Network.API.Definitions.Spec.PubEmergencyRequestMissionType.ClearPropClick &&
                mainQuestDataManager.CurrentProgress < questSpec.PlayingSpec.ClearConditionNum)
            {
                MainTopPanel.Instance.EmergencyController.IncreaseProgress();
            }

            adsPropClicked = true;

            ChangeState(PropAnimationType.Hit_01);
            DestroySelfAfterAnimation(PropAnimationType.Hit_01);

            AdvertisementProcedure.PropClickedCount++;

            // The shared click counter keeps rising while ads are unavailable; when ads are
            // available, the third counted click opens the ad popup and resets the counter to 0.
            if (AdvertisementProcedure.IsAdsAvailable)
            {
                // NOTE: x회 이상 클릭시 광고 출력
                if (AdvertisementProcedure.PropClickedCount > 2)
                {
                    UIWinPopUpAdsGacha.Create(null, null);
                    AdvertisementProcedure.PropClickedCount = 0;
                }
            }
        }
    }

    void OnEventPropClicked()
    {
        if(!eventItemClicked)
        {
            eventItemClicked = true;
            ChangeState(PropAnimationType.Hit_01);
            DestroySelfAfterAnimation(PropAnimationType.Hit_01);

            // The item is added locally only when the server call invokes its callback.
            GameInstance.Instance.Network.CollectEvent.GetPropFromTavern(() =>
            {
                GameInstance.Instance.PlayerData.InventoryData.AddMiscItem(1000003, 1);
            });
        }
    }

    void OnGemPropClicked()
    {
        if(!gemPropClicked)
        {
            gemPropClicked = true;
            ChangeState(PropAnimationType.Hit_01);
            DestroySelfAfterAnimation(PropAnimationType.Hit_01);

            GameInstance.Instance.Network.TouchEvent.GetGem((x) =>
            {
                AccountProcedure.IncreaseGem(x);
            });
        }       
    }

    void OnGoldPropClicked()
    {
        if (!goldPropClicked)
        {
            goldPropClicked = true;
            ChangeState(PropAnimationType.Hit_01);
            DestroySelfAfterAnimation(PropAnimationType.Hit_01);

            GameInstance.Instance.Network.TouchEvent.GetGold((x) =>
            {
                AccountProcedure.IncreaseGold(x, true);
            });
        }
    }

    /// <summary>
    /// The empty handler gives props that should not react to clicks a non-null target for
    /// UserClickEvent.
    /// </summary>
    void OnDefaultPropClicked()
    {
        // DO NOT DELETE!
    }
}
