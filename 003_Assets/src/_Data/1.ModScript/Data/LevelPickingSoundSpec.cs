/// <summary>
/// A row of the level picking sound table: the sound a level actor plays when picked.
/// </summary>
public class LevelPickingSoundSpec
{
    public string LevelActorName;
    /// <summary>
    /// The picked part of the level actor that plays SoundName.
    /// </summary>
    public string PickingObjectType;
    public string SoundName;
}
