/// <summary>
/// Three members, Main, Left and Right, numbered 0, 1 and 2.
/// </summary>
public enum FusionType
{
	Main,
	Left,
	Right,
}
