/// <summary>
/// Animations of the NPC actors' events; indexes into ClientConstants.CharacterAnimationNames.
/// </summary>
public enum ActorAnimationType
{
	SUMMON = (int)HeroAnimationType.SKILLLOOP_01,		// holding the summoned gate open
	SUMMON_READY = (int)HeroAnimationType.SKILLEND_01,	// closing the summon, back to the ready pose
}
