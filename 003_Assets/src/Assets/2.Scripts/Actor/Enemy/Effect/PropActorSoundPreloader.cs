/*
 * Loads every distinct effect sound named in the prop actor specs into a map from name to clip, so
 * later lookups never have to load anything. Preload is a coroutine that fetches one clip at a
 * time through the audio clip resource manager and waits for each fetch before starting the next.
 * WaitPreload lets other coroutines wait until that pass finishes, and GetAudioClip then reads
 * from the map.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PropActorSoundPreloader
{
    Dictionary<string , AudioClip> audioResourceMap;


    public PropActorSoundPreloader()
    {
        audioResourceMap = new Dictionary<string , AudioClip>();
    }

    bool preloadDone;

    public IEnumerator Preload()
    {
        preloadDone = false;

        foreach ( var spec in GameInstance.Instance.PropActorSpec.ActorNameMap.Values )
        {
            for ( int i = 0 ; i < spec.SoundCount ; ++i )
            {
                AudioClipContainer sound_container = new AudioClipContainer();
                string effectSoundName = spec.SoundNames[i];

                if ( CommonCalculator.IsEmptyOrNoneString( effectSoundName ) )
                    continue;

                // Specs can share a sound name, so each name is loaded only once and Add never
                // meets a duplicate key.
                if ( audioResourceMap.ContainsKey( effectSoundName ) )
                    continue;

                string audioClipPathForEditor = "Assets/06.Sounds/Effects/" + effectSoundName + ".mp3";
                yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                    GameInstance.Instance.AudioClipResourceManager.GetAudioClip(
                    sound_container , effectSoundName , audioClipPathForEditor ) );

                AudioClip ac = sound_container.AudioClip;
                audioResourceMap.Add( effectSoundName , ac );
            }
        }

        preloadDone = true;
    }

    public IEnumerator WaitPreload()
    {
        // preloadDone starts false, so calling this before Preload has even started also waits for
        // it to finish.
        while ( !preloadDone )
            yield return null;
    }

    public AudioClip GetAudioClip( string effectSoundName )
    {
        AudioClip res;
        // Returns null for a name that was skipped, is unknown, or has not loaded yet.
        audioResourceMap.TryGetValue( effectSoundName , out res );

        return res;
    }


}
