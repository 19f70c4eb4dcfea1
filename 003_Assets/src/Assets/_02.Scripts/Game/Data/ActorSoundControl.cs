/*
 * Builds a per-actor map from sound name to effect sound source and its starting volume, with all
 * sources placed under a child EffectSound object of the actor. Init runs as a coroutine that
 * waits for each source to be created in turn, while InitForPropActor builds them at once from
 * clips the prop preloader already holds. InitializeForLevel hands the same SoundsMap to the
 * containing level's sound control and finalizeForLevel takes it back, so they see whatever the
 * initializer has put in the map by then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActorSoundControl : MonoBehaviour
{
    public GameObject		SoundEffectObject = null;
    public Dictionary<string, SoundSourceAndVolume> SoundsMap = null;
    public int soundCount;
    public string[] soundNames;

    /// <summary>
    /// The base version returns null; Init, InitForPropActor and the level hooks all dereference
    /// actor, so a subclass has to override this before any of them is called.
    /// </summary>
    public virtual Actor GetActor()
    {
        return null;
    }

    public Actor actor
    {
        get { return this.GetActor(); }
    }

    /// <summary>
    /// SoundsMap is replaced with a fresh dictionary, so a second call drops earlier entries; count
    /// and names are stored before InitSoundSources reads them.
    /// </summary>
    public IEnumerator Init( int count, string[] names )
    {
        SoundsMap = new Dictionary<string, SoundSourceAndVolume>();

        SoundEffectObject = new GameObject( "EffectSound" );
        CommonProcedure.SetParent( this.actor.gameObject, SoundEffectObject );
        
        soundCount = count;
        soundNames = names;

        // Yielding on the nested coroutine makes Init finish only after every source has been
        // created.
        yield return StartCoroutine( InitSoundSources() );
    }

    public void InitForPropActor(int count, string[] names)
    {
        SoundsMap = new Dictionary<string, SoundSourceAndVolume>();

        SoundEffectObject = new GameObject("EffectSound");
        CommonProcedure.SetParent(this.actor.gameObject, SoundEffectObject);

        soundCount = count;
        soundNames = names;

        InitSoundSourcesForPropActor();
    }

    public void InitializeForLevel()
    {
        // An actor not placed in a level has nothing to register with, so this returns without
        // doing anything.
        if (actor.ContainingLevel == null)
            return;

        actor.ContainingLevel.LvRendering.soundControl.AddSoundsInLevel(SoundsMap);
    }

    public void finalizeForLevel()
    {
        if (actor.ContainingLevel == null)
            return;

        actor.ContainingLevel.LvRendering.soundControl.RemoveSoundsInLevel(SoundsMap);
    }

    /// <summary>
    /// Walks the first soundCount names, skipping empty or none entries and leaving out any name
    /// whose container comes back without a source.
    /// </summary>
    protected virtual IEnumerator InitSoundSources()
    {
        SoundControl soundController = GameInstance.Instance.SoundControl;
        if ( soundController != null )
        {					
            // soundCount must not exceed soundNames.Length, or the index throws.
            for ( int i = 0; i < soundCount; ++i )
            {
                if ( CommonCalculator.IsEmptyOrNoneString( soundNames[i] ) ) continue;

                EffectSoundSourceContainer soundSourceContainer = new EffectSoundSourceContainer();
                // The container is filled by the manager's coroutine, so its source is read only
                // after that coroutine ends.
                yield return StartCoroutine( soundController.effectSoundManager.InitEffectSoundSource( SoundEffectObject, soundNames[i], soundSourceContainer ) );

                EffectSoundSource sound = soundSourceContainer.EffectSoundSource;
                if ( sound != null )
                {
                    AddSoundSource( sound, soundNames[i] );
                }
            }
        }
    }

    /// <summary>
    /// Synchronous variant: it has no empty-name filter and takes each clip from the preloader
    /// instead of loading it.
    /// </summary>
    protected void InitSoundSourcesForPropActor()
    {
        SoundControl soundController = GameInstance.Instance.SoundControl;
        if (soundController != null)
        {
            for (int i = 0; i < soundCount; ++i)
            {
                EffectSoundSourceContainer soundSourceContainer = new EffectSoundSourceContainer();

                AudioClip audioClip = GameInstance.Instance.PropActorSoundPreloader.GetAudioClip(soundNames[i]);
                soundController.effectSoundManager.GetEffectSoundSource(SoundEffectObject, audioClip, soundNames[i], soundSourceContainer);

                EffectSoundSource sound = soundSourceContainer.EffectSoundSource;
                if ( sound != null )
                {
                    AddSoundSource( sound, soundNames[i] );
                }
            }
        }
    }

    public void AddSoundSource( SoundSource sound, string soundName )
    {
        // Indexer assignment lets a repeated name overwrite the earlier entry instead of throwing;
        // the volume is captured as it stands at registration.
        SoundsMap[soundName] = new SoundSourceAndVolume() { sound = sound, volume = sound.GetVolume() };
    }
}
