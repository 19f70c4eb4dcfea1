public class HeroEvolutionEventCameraControl
{
	public HeroEvolutionEventCameraControl(InnEventCameraControl c) { }
}
