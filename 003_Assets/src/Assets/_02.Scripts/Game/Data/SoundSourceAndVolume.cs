/// <summary>
/// A sound and the volume it was made with (the level's volume is applied over it)
/// </summary>
public class SoundSourceAndVolume
{
    public SoundSource sound;
    public float volume;
}
