/// <summary>
/// Holds an effect sound a coroutine has made
/// </summary>
public class EffectSoundSourceContainer
{
    public EffectSoundSource EffectSoundSource;
}
