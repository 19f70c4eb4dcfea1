/// <summary>
/// The part of a CharacterAnimationTable entry to play, as an offset from the entry.
/// </summary>
public enum CharacterAniSuffix
{
	State = 0,	// the clip held while in the state
}
