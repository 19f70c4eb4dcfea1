/*
 * Runs camera work for inn events and restores the inn afterwards. ReadyForEvent saves the inn
 * camera's local position in CameraOriPos, creates the event render texture, enables the event
 * camera and hides the base UI panels. MoveCameraIn and MoveCameraOut tween the camera relative to
 * that saved position, so ReadyForEvent, or the tutorial coroutine, must run before either.
 * CloseEvent undoes each of those steps. The per-event helpers built in Awake call back into this
 * component to run a sequence. SkillCameraRestoreMover separately returns a skill camera to a
 * saved pose along a sideways arc.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class InnEventCameraControl : MonoBehaviour
{
    public Camera InnCamera;
    public Camera InnEventCamera;

    public GameObject BaseUIPanel;
    public GameObject MenuPanel;
    public GameObject UiWindowStack;

    public InnEventControlUI InnEventControlUI;

    public Vector3 CameraOriPos { get; private set; }
    /// <summary>
    /// Keeps the event camera and its UI off until an event starts, and builds the event helpers so
    /// other scripts can reach them once Awake has run.
    /// </summary>
    private void Awake()
    {
        InnEventCamera.enabled = false;
        InnEventControlUI.enabled = false;

        FusionControl = new FusionEventCameraControl(this);
        MercenaryTradeControl = new MercenaryTradeEventCameraControl(this);
        HeroEvolutionControl = new HeroEvolutionEventCameraControl(this);
        HeroReinforceControl = new HeroReinforceEventCameraControl(this);
        BlacksmithControl = new BlacksmithEventCameraControl(this);
    }

    /// <summary>
    /// The UI shows the same texture the event camera renders into, so both must be set together.
    /// </summary>
    public void SetTexture(RenderTexture texture)
    {
        InnEventControlUI.SetTexture(texture);
        InnEventCamera.targetTexture = texture;
    }

    public void ReleaseTexture()
    {
        InnEventControlUI.ReleaseTexture();
        InnEventCamera.targetTexture = null;
    }

    /// <summary>
    /// Defaults to blocking the inn view's turn-off and blur requests.
    /// </summary>
    public void ReadyForEvent(System.Action skipCallback)
    {
        ReadyForEvent(skipCallback, true);
    }

    public void ReadyForEvent(System.Action skipCallback, bool needToBlockUIBlur)
    {
        // Saved before any tween so MoveCameraIn/MoveCameraOut and CloseEvent have a base position
        // to work from.
        CameraOriPos = InnCamera.transform.localPosition;
        ResolutionSetting.CreateInnEventRenderTexture();
        InnEventCamera.enabled = true;
        InnEventControlUI.ReadyForEvent(skipCallback);

        BaseUIPanel.SetActive(false);
        MenuPanel.SetActive(false);
        UiWindowStack.SetActive(false);

        // Only an InnView gets the block; any other current view is left alone.
        if (needToBlockUIBlur)
        {
            var curView = MainViewTargetGroupController.Instance.GetCurrnetView() as InnView;
            if (curView != null)
            {
                curView.BlockTurnOffAndBlurRequest();
            }
        }
    }

    public void CloseEvent()
    {
        // Snaps the camera back even if a zoom-out tween has not finished.
        InnCamera.transform.localPosition = CameraOriPos;
        ResolutionSetting.ReleaseInnEventRenderTexture();
        InnEventCamera.enabled = false;

        InnEventControlUI.CloseEvent();

        BaseUIPanel.SetActive(true);
        MenuPanel.SetActive(true);
        UiWindowStack.SetActive(true);

        var curView = MainViewTargetGroupController.Instance.GetCurrnetView() as InnView;
        if (curView != null)
        {
            curView.ReleaseTurnOffAndBlurBlock();
        }
    }

    /// <summary>
    /// Unlike CloseEvent, this leaves the inn camera where it is and does not release the inn
    /// view's blur block.
    /// </summary>
    public void CloseEventForTutorial()
    {
        ResolutionSetting.ReleaseInnEventRenderTexture();
        InnEventCamera.enabled = false;

        InnEventControlUI.CloseEvent();

        BaseUIPanel.SetActive(true);
        MenuPanel.SetActive(true);
        UiWindowStack.SetActive(true);
    }

    /// <summary>
    /// The target is absolute, CameraOriPos plus offset, not the current position plus offset. For
    /// example, a saved (0, 5, -30) with offset (0, 0, 21.5) tweens to (0, 5, -8.5) with a cubic
    /// ease-in.
    /// </summary>
    public void MoveCameraIn(Vector3 offset, float duration, System.Action callback)
    {
        var objPos = CameraOriPos + offset;
        // Two branches so no completion handler is attached when there is no callback.
        if (callback != null)
        {
            HOTween.To(InnCamera.transform, duration,
            new TweenParms().Prop("localPosition", objPos).Ease(EaseType.EaseInCubic).
                   OnComplete(() =>
                   {
                       callback();
                   })
                );
        }
        else
        {
            HOTween.To(InnCamera.transform, duration,
                    new TweenParms().Prop("localPosition", objPos).Ease(EaseType.EaseInCubic)
                );
        }
    }

    /// <summary>
    /// Returns to CameraOriPos with a quintic ease-out, a fast start that slows near the end.
    /// </summary>
    public void MoveCameraOut(float duration, System.Action callback)
    {
        if (callback != null)
        {
            HOTween.To(InnCamera.transform, duration,
            new TweenParms().Prop("localPosition", CameraOriPos).Ease(EaseType.EaseOutQuint).
                   OnComplete(() =>
                   {
                       callback();
                   })
                );
        }
        else
        {
            HOTween.To(InnCamera.transform, duration,
                    new TweenParms().Prop("localPosition", CameraOriPos).Ease(EaseType.EaseOutQuint)
                );
        }
    }

    /// <summary>
    /// Only the world Y changes. A level rendered at y = 10 puts the camera at 12.75, and X and Z
    /// stay as they were.
    /// </summary>
    public void SetCameraHeight(LevelData level)
    {
        float camHeight = level.LvRendering.transform.position.y;
        camHeight += 2.75f;

        Vector3 camPos = InnCamera.transform.position;
        camPos.y = camHeight;
        InnCamera.transform.position = camPos;
    }

    #region Event Controls

    public FusionEventCameraControl FusionControl { get; private set; }

    #region Mercenary Tree Event Controls

    public MercenaryTradeEventCameraControl MercenaryTradeControl { get; private set; }

    #endregion

    #region Hero Evolution Event Controls

    public HeroEvolutionEventCameraControl HeroEvolutionControl { get; private set; }

    #endregion

    #region Hero Reinforce Event Controls

    public HeroReinforceEventCameraControl HeroReinforceControl { get; private set; }

    #endregion

    #region BlackSmith Event Controls

    public BlacksmithEventCameraControl BlacksmithControl { get; private set; }

    #endregion

    #region Tutorial Scene 7 Camera Controls

    public void SetCameraZoomForActorForTutorialScene7(HeroData heroData)
    {
        StartCoroutine(SetCameraZoomForActorForTutorialScene7Coroutine(heroData));
    }

    /// <summary>
    /// Sets up the same state as ReadyForEvent except the UI panels and blur block, then starts a
    /// one-second zoom-in without waiting for it.
    /// </summary>
    private IEnumerator SetCameraZoomForActorForTutorialScene7Coroutine(HeroData heroData)
    {
        CameraOriPos = InnCamera.transform.localPosition;
        ResolutionSetting.CreateInnEventRenderTexture();
        InnEventCamera.enabled = true;

        MoveCameraIn(new Vector3(-5.5f, -1, 21.5f), 1f, null);

        Transform dstTransform = heroData.Actor.transform;
        Transform camTransform = InnCamera.transform;
        Vector3 cachedPos = new Vector3();
        // Runs once per frame until the hero's actor reports IsSat. The camera's X follows the
        // actor only while the actor is at or right of the camera, so the camera never moves left
        // here.
        do
        {
            float curDstX = dstTransform.position.x;
            float camPosX = camTransform.position.x;
            if (heroData.Actor.actorState.IsSat())
                break;

            if (curDstX >= camPosX)
            {
                cachedPos.x = curDstX;
                cachedPos.y = camTransform.position.y;
                cachedPos.z = camTransform.position.z;
                camTransform.position = cachedPos;
            }

            yield return 0;
        } while (true);
    }

    /// <summary>
    /// The render texture and event camera are released only after the 0.5 second return tween
    /// completes.
    /// </summary>
    public void TerminateTutorialScene7Camera()
    {
        HOTween.To(InnCamera.transform, 0.5f,
                   new TweenParms().Prop("localPosition", CameraOriPos).Ease(EaseType.EaseOutQuint).OnComplete(() =>
                   {
                       ResolutionSetting.ReleaseInnEventRenderTexture();
                       InnEventCamera.enabled = false;
                   })
                );
    }
    #endregion

    #endregion
}

#region Event Camera Contols

/// <summary>
/// Moves the view to the owner's room first. Once the drag handler calls back, it starts the event
/// and runs a slow 4.5 second zoom along +Z. Finishing zooms out in 1.5 seconds and closes the
/// event.
/// </summary>
public class MercenaryTradeEventCameraControl
{
    private const float cameraZoomInTime = 4.5f;
    private const float cameraZoomOutTime = 1.5f;
    private Vector3 cameraZoomPosOffset = new Vector3(0, 0, 21.5f);

    private InnEventCameraControl cameraControl;
    private System.Action skipCallback;

    public MercenaryTradeEventCameraControl(InnEventCameraControl control)
    {
        this.cameraControl = control;
    }

    public void BeginCameraWork(LevelData innOwnerRoom, System.Action skipCallback)
    {
        this.skipCallback = skipCallback;
        // AfterCameraHeightSet is passed as the completion callback, so ReadyForEvent waits until
        // the view change ends.
        MainUiConnector.Instance.CameraDragHandler.TriggerViewChangeToLevel
        (innOwnerRoom, AfterCameraHeightSet, false, -1.5f, 0.1f);
    }

    void AfterCameraHeightSet()
    {
        cameraControl.ReadyForEvent(skipCallback);
        cameraControl.MoveCameraIn(cameraZoomPosOffset, cameraZoomInTime, () =>
        {
        });
    }

    public void FinCameraWork()
    {
        // CloseEvent runs on tween completion, so the UI panels reappear only after the camera is
        // back.
        cameraControl.MoveCameraOut(cameraZoomOutTime, cameraControl.CloseEvent);
    }

    public void ShowFocusEffect()
    {
        cameraControl.InnEventControlUI.ShowFocusEffect();          
    }

    public void HideFocusEffect()
    {
        cameraControl.InnEventControlUI.HideFocusEffect();
    }
}

/// <summary>
/// Init must be called before Restore so the saved position and rotation are set.
/// </summary>
public class SkillCameraRestoreMover
{
    Vector3 savedCameraPos;
    Quaternion savedCameraAngle;
    GameObject skillCamera;
    Vector3 startPos;
    PosRatio posRatio;
    Vector3 targetHeroPos;

    [Beebyte.Obfuscator.Skip]
    class PosRatio
    {
        public float Value { get; set; }
    }

    public SkillCameraRestoreMover(GameObject cam)
    {
        skillCamera = cam;
        posRatio = new PosRatio();
    }

    public void Init(Vector3 pos, Quaternion rot, Vector3 tarHeroPos)
    {
        savedCameraPos = pos;
        savedCameraAngle = rot;
        targetHeroPos = tarHeroPos;
        targetHeroPos.y += 1.5f;
    }

    /// <summary>
    /// Rotation and the 0→1 ratio tween both last 0.3 seconds and ignore time scale. Each ratio
    /// update repositions the camera, and the final wait of 0.3 real seconds lets a caller yield
    /// until both are done.
    /// </summary>
    public IEnumerator Restore()
    {
        var skillCamTransform = skillCamera.transform;
        posRatio.Value = 0f;
        // Captured at restore time, so the path starts wherever the skill camera was left.
        startPos = skillCamera.transform.position;
        HOTween.To(skillCamTransform, 0.3f,
                    new TweenParms().UpdateType(UpdateType.TimeScaleIndependentUpdate)
                    .Prop("rotation", savedCameraAngle));
        HOTween.To(posRatio, 0.3f, new TweenParms().Prop("Value", 1f)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .OnUpdate(RestorationMovement));
        yield return GameInstance.Instance.StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.3f));
    }

    void RestorationMovement()
    {
        RestorePosition();
    }

    void RestorePosition()
    {
        // Interpolates straight from startPos to savedCameraPos and adds a world-X bulge of
        // sin(value·π)·distance/4. The bulge is zero at both ends and peaks at the midpoint: a
        // distance of 8 gives a 2 unit offset at value 0.5.
        Vector3 dir = savedCameraPos - startPos;
        float targetDistance = Vector3.Distance(savedCameraPos, startPos);
        var value = posRatio.Value;
        var orbital = dir * value + startPos;
        var compVec = dir.normalized;
        compVec.y = 0f;
        var arc = Vector3.zero;
        // sin(π/2) is 1 and cos(π/2) is about 0, so the arc direction is effectively world +X.
        arc.x = Mathf.Sin(Mathf.PI / 2f);
        arc.z = -Mathf.Cos(Mathf.PI / 2f);
        var arcVec = Mathf.Sin(value * Mathf.PI) * targetDistance * arc / 4f;
        // Only X and Z receive the arc, so height follows the straight line.
        orbital.x += arcVec.x;
        orbital.z += arcVec.z;
        skillCamera.transform.position = orbital;
    }
}

#endregion
