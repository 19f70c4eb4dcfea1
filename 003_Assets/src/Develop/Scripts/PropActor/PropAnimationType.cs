/// <summary>
/// Seven prop animation kinds, each named with a 01 suffix.
/// </summary>
public enum PropAnimationType
{
	LOOP_01,
	Run_01,
	START_01,
	END_01,
	BATTLECRY_01,
	Drop_01,
	Hit_01,
}
