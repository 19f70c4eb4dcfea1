/// <summary>
/// A row of the sound settings table: the volume an effect sound plays at.
/// </summary>
public class SoundSourceSettingSpec
{
    public string SoundName;
    public float Volume;
}
