/// <summary>
/// A row of the BGM table: the clip and volume of a background music.
/// </summary>
public class BGMSpec
{
    public BGMType Type;
    /// <summary>
    /// Name of the clip played for this type, at Volume.
    /// </summary>
    public string ClipName;
    public float Volume;
}
