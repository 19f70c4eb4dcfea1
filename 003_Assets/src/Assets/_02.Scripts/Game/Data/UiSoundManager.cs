/*
 * The constructor makes the click and fusion sources at once under the owner's object. Each clip
 * is loaded synchronously from Resources at "Sound/" plus the name. No volume or mute setting is
 * applied here.
 */
using UnityEngine;

/// <summary>
/// Sounds of the UI.
/// </summary>
public class UiSoundManager
{
    public SoundSource Click;
    public SoundSource Fusion;

    public UiSoundManager(SoundControl owner)
    {
        Click = CreateSource(owner, "UI_Click");
        Fusion = CreateSource(owner, "UI_Fusion");
    }

    private static SoundSource CreateSource(SoundControl owner, string soundName)
    {
        GameObject soundObject = new GameObject(soundName);
        CommonProcedure.SetParent(owner.gameObject, soundObject);

        SoundSource source = soundObject.AddComponent<SoundSource>();
        source.Source = soundObject.AddComponent<AudioSource>();
        source.Source.clip = Resources.Load<AudioClip>("Sound/" + soundName);
        return source;
    }
}
