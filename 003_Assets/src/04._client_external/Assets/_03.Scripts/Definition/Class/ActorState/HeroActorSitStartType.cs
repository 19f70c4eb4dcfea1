/// <summary>
/// Three sitting phases, numbered 0, 1 and 2 as declared.
/// </summary>
public enum HeroActorSitStartType
{
	Start,
	Loop,
	End,
}
