/*
 * The coroutine overload loads a clip by name through the audio clip resource manager. A coroutine
 * cannot return a value, so it reports the result through an EffectSoundSourceContainer, which a
 * null clip leaves holding null. The clip overload builds the source at once, named after the
 * clip. Either way, CreateEffectSoundSource adds a child object with an AudioSource, takes its
 * volume from the sound source settings by sound name, and starts it muted when the effect sound
 * setting is 0.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Makes effect sounds: an EffectSoundSource under the given object, playing the named clip at the volume the sound settings give.
/// </summary>
public class EffectSoundManager
{
    private const string EffectSoundSourcePath = "Sound/EffectSoundSource";

    public IEnumerator InitEffectSoundSource(GameObject parent, string soundName, EffectSoundSourceContainer container)
    {
        // An empty or none name yields at once and never writes the container, so the caller sees
        // whatever it held before.
        if (CommonCalculator.IsEmptyOrNoneString(soundName))
        {
            yield break;
        }

        AudioClipContainer clipContainer = new AudioClipContainer();
        yield return GameInstance.Instance.ResourceManager.StartCoroutine(
            GameInstance.Instance.AudioClipResourceManager.GetAudioClip(clipContainer, soundName, soundName));

        GetEffectSoundSource(parent, clipContainer.AudioClip, soundName, container);
    }

    public SoundSource InitEffectSoundSource(GameObject parent, AudioClip clip)
    {
        return CreateEffectSoundSource(parent, clip, clip.name);
    }

    public void GetEffectSoundSource(GameObject parent, AudioClip clip, string soundName, EffectSoundSourceContainer container)
    {
        if (clip == null)
        {
            container.EffectSoundSource = null;
            return;
        }

        container.EffectSoundSource = CreateEffectSoundSource(parent, clip, soundName);
    }

    private EffectSoundSource CreateEffectSoundSource(GameObject parent, AudioClip clip, string soundName)
    {
        GameObject soundObject = new GameObject(soundName);
        CommonProcedure.SetParent(parent, soundObject);

        EffectSoundSource source = soundObject.AddComponent<EffectSoundSource>();
        source.Source = soundObject.AddComponent<AudioSource>();
        source.Source.clip = clip;
        source.SetVolume(GameInstance.Instance.SoundSourceSettingSpecManager.GetVolume(soundName));
        source.Muted = GameInstance.Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.EffectSound) == 0;

        return source;
    }
}
