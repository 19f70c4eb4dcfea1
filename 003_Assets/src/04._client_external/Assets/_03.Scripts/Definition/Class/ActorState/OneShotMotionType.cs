/// <summary>
/// Motions played once over a hero's current state; indexes into ClientConstants.CharacterAnimationNames.
/// </summary>
public enum OneShotMotionType
{
	Situp = (int)HeroAnimationType.SITLOOP_01,	// waiting while seated
	Picking = (int)HeroAnimationType.HIT_01,		// tapped by the player
}
