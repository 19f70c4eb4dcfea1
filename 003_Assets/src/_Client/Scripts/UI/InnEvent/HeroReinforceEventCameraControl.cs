public class HeroReinforceEventCameraControl
{
	public HeroReinforceEventCameraControl(InnEventCameraControl c) { }
}
