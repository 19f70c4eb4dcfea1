/// <summary>
/// An effect sound (skills, hits, props) made from the "Sound/EffectSoundSource" prefab.
/// </summary>
public class EffectSoundSource : SoundSource
{
}
