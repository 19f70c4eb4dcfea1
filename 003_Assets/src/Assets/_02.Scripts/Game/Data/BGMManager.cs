/*
 * LoadBGMs runs as a coroutine. It fetches each spec's clip in turn and gives it its own child
 * object under the owner's game object, with a SoundSource at the spec's volume, stored by BGM
 * type. WaitLoadBGMs lets other coroutines wait until that loading ends. PlayBGM stops every
 * loaded source before recording the new type, so at most one source is left playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Background music: loads the clips of the BGM spec and plays one at a time, as the BGM setting allows.
/// </summary>
public class BGMManager
{
    private SoundControl owner;
    private Dictionary<BGMType, SoundSource> bgmSources = new Dictionary<BGMType, SoundSource>();
    /// <summary>
    /// Set false at the start of LoadBGMs and true only after its last clip is stored; WaitLoadBGMs
    /// polls it once per frame.
    /// </summary>
    private bool loadDone;

    public BGMType CurrentBGM { get; private set; }

    public BGMManager(SoundControl owner)
    {
        this.owner = owner;
    }

    public IEnumerator LoadBGMs(MonoBehaviour mono, GameInitializer gameInitializer)
    {
        loadDone = false;

        var specs = GameInstance.Instance.BGMSpecManager.GetAllSpecs();
        for (int i = 0; i < specs.Count; i++)
        {
            var spec = specs[i];
            AudioClipContainer container = new AudioClipContainer();
            yield return mono.StartCoroutine(GameInstance.Instance.AudioClipResourceManager.GetAudioClip(container, spec.ClipName, spec.ClipName));

            GameObject bgmObject = new GameObject("BGM_" + spec.Type);
            CommonProcedure.SetParent(owner.gameObject, bgmObject);

            SoundSource source = bgmObject.AddComponent<SoundSource>();
            source.Source = bgmObject.AddComponent<AudioSource>();
            source.Source.clip = container.AudioClip;
            source.SetVolume(spec.Volume);

            // Indexer assignment, so a later spec with the same type takes that type's place in
            // the map.
            bgmSources[spec.Type] = source;
        }

        loadDone = true;
    }

    public IEnumerator WaitLoadBGMs()
    {
        while (!loadDone)
        {
            yield return null;
        }
    }

    public void PlayBGM(BGMType type)
    {
        foreach (var source in bgmSources.Values)
        {
            source.StopMusic();
        }

        // Recorded even when the setting is off or no source exists for the type, so it names the
        // requested music rather than what is heard.
        CurrentBGM = type;

        // Only the setting value 1 counts as on; any other value leaves all music stopped.
        bool bgmOn = GameInstance.Instance.GlobalObjects.SettingHolder.GetSettingValue(SettingDataLocalStorage.SettingTypes.BGM) == 1;
        SoundSource bgm;
        if (bgmOn && bgmSources.TryGetValue(type, out bgm))
        {
            bgm.PlayMusic();
        }
    }
}
