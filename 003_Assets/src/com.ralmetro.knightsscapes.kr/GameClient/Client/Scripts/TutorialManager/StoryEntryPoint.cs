/// <summary>
/// Where a story script can be played from; Beginning is the only one.
/// </summary>
public enum StoryEntryPoint
{
	Beginning,
}
