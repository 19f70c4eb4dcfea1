/// <summary>
/// The inn camera of the blacksmith event: it zooms in on the blacksmith room and back out,
/// in the times the event gives, and tells when each move is done.
/// </summary>
public class BlacksmithEventCameraControl
{
    /// <summary>
    /// Offset handed to MoveCameraIn as the zoom target offset.
    /// </summary>
    private UnityEngine.Vector3 cameraZoomPosOffset = new UnityEngine.Vector3(0, 0, 21.5f);

    private InnEventCameraControl cameraControl;
    private System.Action skipCallback;
    private float cameraZoomInTime;

    public event System.Action OnCamerMoveInDone;
    public event System.Action OnCamerMoveOutDone;

    public BlacksmithEventCameraControl(InnEventCameraControl control)
    {
        this.cameraControl = control;
    }

    public void BeginCameraWork(LevelData blacksmithRoom, float cameraZoomInTime, System.Action skipCallback)
    {
        this.skipCallback = skipCallback;
        this.cameraZoomInTime = cameraZoomInTime;
        // The zoom can't start yet: AfterCameraHeightSet runs once the view has moved to the room,
        // which is why the skip callback and zoom time are stored first.
        MainUiConnector.Instance.CameraDragHandler.TriggerViewChangeToLevel
        (blacksmithRoom, AfterCameraHeightSet, false, -1.5f, 0.1f);
    }

    void AfterCameraHeightSet()
    {
        cameraControl.ReadyForEvent(skipCallback);
        cameraControl.MoveCameraIn(cameraZoomPosOffset, cameraZoomInTime, () =>
        {
            // Handlers are cleared before they run, so each subscription fires once; a handler
            // added during the call waits for the next move-in.
            System.Action done = OnCamerMoveInDone;
            OnCamerMoveInDone = null;
            if (done != null)
                done();
        });
    }

    public void FinCameraWork(float cameraZoomOutTime)
    {
        cameraControl.MoveCameraOut(cameraZoomOutTime, () =>
        {
            // The event UI is closed before OnCamerMoveOutDone handlers run, so they see it
            // already hidden.
            cameraControl.CloseEvent();

            System.Action done = OnCamerMoveOutDone;
            OnCamerMoveOutDone = null;
            if (done != null)
                done();
        });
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
