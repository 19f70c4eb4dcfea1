public class FusionEventCameraControl
{
	public FusionEventCameraControl(InnEventCameraControl c) { }
}
