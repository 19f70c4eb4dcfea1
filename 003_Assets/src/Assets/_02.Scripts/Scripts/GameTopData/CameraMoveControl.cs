using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Moves the view cameras of the CameraManager, and tells whether the user may move them.
/// </summary>
public class CameraMoveControl
{
    private CameraManager cameraManager;

    public bool IsCameraMoveAllowed { get; set; }
    public bool IsCameraHorizontalMoveAllowed { get; set; }

    public CameraMoveControl(CameraManager cameraManager)
    {
        this.cameraManager = cameraManager;

        IsCameraMoveAllowed = true;
        IsCameraHorizontalMoveAllowed = true;
    }

    /// <summary>
    /// Moves the camera of the view up or down to the height in the time, then calls onDone.
    /// </summary>
    public void MoveCameraHeight(ScreenType screenType, float height, float duration, System.Action onDone)
    {
        Camera camera = cameraManager.GetViewCamera(screenType);
        if (camera == null)
            return;

        Vector3 targetPos = camera.transform.position;
        targetPos.y = height;

        TweenParms parms = new TweenParms().Prop("position", targetPos).Ease(EaseType.EaseOutQuint);
        if (onDone != null)
        {
            parms.OnComplete(() => { onDone(); });
        }

        HOTween.To(camera.transform, duration, parms);
    }
}
