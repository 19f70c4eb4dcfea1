public class BlacksmithEventCameraControl
{
	public BlacksmithEventCameraControl(InnEventCameraControl c) { }
}
