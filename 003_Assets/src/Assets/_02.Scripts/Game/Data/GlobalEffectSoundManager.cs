/*
 * Init loads the six named sounds one after another through the effect sound manager and parents
 * each under the sound control's object. It keeps only those whose clip loaded. WaitInitialization
 * lets callers wait until Init has finished. Each public Play method passes a fixed name to Play,
 * which plays a one shot; it does nothing for a sound that failed to load or is not stored yet.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Effect sounds that belong to no actor (dungeon results, rebirth, recruiting), heard where the sound control stands.
/// </summary>
public class GlobalEffectSoundManager
{
    private const string DungeonVictorySound = "DungeonVictory";
    private const string DungeonFailedSound = "DungeonFailed";
    private const string RebirthSound = "Rebirth";
    private const string ResultPopUpSound = "ResultPopUp";
    private const string RecruitingStartSound = "RecruitingStart";
    private const string RecruitingEndSound = "RecruitingEnd";

    private Dictionary<string, EffectSoundSource> sounds = new Dictionary<string, EffectSoundSource>();
    /// <summary>
    /// Reset to false at the start of Init and set true only after its loop, so a second Init makes
    /// waiters wait again.
    /// </summary>
    private bool initialized;

    public IEnumerator Init()
    {
        initialized = false;

        string[] soundNames = { DungeonVictorySound, DungeonFailedSound, RebirthSound, ResultPopUpSound, RecruitingStartSound, RecruitingEndSound };
        SoundControl soundControl = GameInstance.Instance.SoundControl;
        for (int i = 0; i < soundNames.Length; i++)
        {
            EffectSoundSourceContainer container = new EffectSoundSourceContainer();
            yield return soundControl.StartCoroutine(soundControl.effectSoundManager.InitEffectSoundSource(soundControl.gameObject, soundNames[i], container));

            // A name whose clip failed to load gets no entry, so its Play call does nothing.
            if (container.EffectSoundSource != null)
            {
                sounds[soundNames[i]] = container.EffectSoundSource;
            }
        }

        initialized = true;
    }

    public IEnumerator WaitInitialization()
    {
        while (!initialized)
        {
            yield return null;
        }
    }

    private void Play(string soundName)
    {
        EffectSoundSource sound;
        if (sounds.TryGetValue(soundName, out sound))
        {
            sound.PlayMusicOneShot();
        }
    }

    public void PlayDungeonVictorySound()
    {
        Play(DungeonVictorySound);
    }

    public void PlayDungeonFailedSound()
    {
        Play(DungeonFailedSound);
    }

    public void PlayRebirthSound()
    {
        Play(RebirthSound);
    }

    public void PlayResultPopUpSound()
    {
        Play(ResultPopUpSound);
    }

    public void PlayRecruitingStartSound()
    {
        Play(RecruitingStartSound);
    }

    public void PlayRecruitingEndSound()
    {
        Play(RecruitingEndSound);
    }
}
