/// <summary>
/// The inn camera of the fusion event: it zooms in on the event's level and back out.
/// </summary>
public class FusionEventCameraControl
{
    /// <summary>
    /// The zoom times are fixed here: 4.5 s in and 1.5 s out.
    /// </summary>
    private const float cameraZoomInTime = 4.5f;
    private const float cameraZoomOutTime = 1.5f;
    private UnityEngine.Vector3 cameraZoomPosOffset = new UnityEngine.Vector3(0, 0, 21.5f);

    private InnEventCameraControl cameraControl;
    private System.Action skipCallback;

    public FusionEventCameraControl(InnEventCameraControl control)
    {
        this.cameraControl = control;
    }

    public void BeginCameraWork(LevelData eventLevel, System.Action skipCallback)
    {
        this.skipCallback = skipCallback;
        // The zoom starts only in AfterCameraHeightSet, after the view has reached the level.
        MainUiConnector.Instance.CameraDragHandler.TriggerViewChangeToLevel
        (eventLevel, AfterCameraHeightSet, false, -1.5f, 0.1f);
    }

    void AfterCameraHeightSet()
    {
        cameraControl.ReadyForEvent(skipCallback);
        // No completion callback, so nothing is told when the zoom-in ends.
        cameraControl.MoveCameraIn(cameraZoomPosOffset, cameraZoomInTime, null);
    }

    public void FinCameraWork()
    {
        // CloseEvent runs only after the zoom-out finishes.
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
