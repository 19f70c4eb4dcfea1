/// <summary>
/// A tactics file is either tactics of its own or a header that others include.
/// </summary>
public enum TacticsFileType
{
    Tactics,
    Header,
}
