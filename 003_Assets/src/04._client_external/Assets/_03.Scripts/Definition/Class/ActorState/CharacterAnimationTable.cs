/// <summary>
/// The clips of a character's animations, by what the character does; a table entry plus a CharacterAniSuffix
/// indexes into ClientConstants.CharacterAnimationNames.
/// </summary>
public enum CharacterAnimationTable
{
	Sit = (int)HeroAnimationType.SITLOOP_01,
	Eat = (int)HeroAnimationType.DRINKING_01,
	Rank1Happy = (int)HeroAnimationType.RANK1SITLOOP_01,
}
