/// <summary>
/// Types named by the BGM spec, used as keys for BGMManager's sources.
/// </summary>
public enum BGMType
{
    Invalid = 0,
    Tavern = 1,
}
