/*
 * Loads a level's effect sounds under a child object and scales them by a level volume. Init
 * creates them one by one by name, and AddLevelSound sorts each into the door open, door close or
 * picking sounds by its name. InitVolume reapplies soundVolume to the level's sounds and to those
 * of actors added with AddSoundsInLevel. RemoveSoundsInLevel gives an actor's sounds back their
 * own volume. Each sound keeps its base volume, so the scaling never compounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The sounds of a level (doors, picked parts) and the volume of the level, which also
/// scales the sounds of the actors standing in it.
/// The level's sound names tell their use: "...DoorOpen...", "...DoorClose...", "..._[PickingObjectType]".
/// </summary>
public class LevelActorSoundVolumeControl
{
    public GameObject soundEffectObject;
    /// <summary>
    /// Multiplies each sound's base volume. After a change, InitVolume must run again to apply it
    /// to sounds already added.
    /// </summary>
    public float soundVolume = 1.0f;

    public SoundSourceAndVolume soundDoorOpen;
    public SoundSourceAndVolume soundDoorClose;
    public Dictionary<PickingHitBox.PickingObjectType, SoundSourceAndVolume> pickingSounds = new Dictionary<PickingHitBox.PickingObjectType, SoundSourceAndVolume>();

    private List<SoundSourceAndVolume> levelSounds = new List<SoundSourceAndVolume>();
    private List<SoundSourceAndVolume> actorSounds = new List<SoundSourceAndVolume>();

    public IEnumerator Init(LevelActor owner, int count, string[] names)
    {
        // Created before the early exits, so the child object exists even when no sound loads.
        soundEffectObject = new GameObject("EffectSound");
        CommonProcedure.SetParent(owner.gameObject, soundEffectObject);

        SoundControl soundController = GameInstance.Instance.SoundControl;
        if (soundController == null || names == null)
            yield break;

        // count caps the names used: with count 3 and 5 names, only the first 3 load.
        for (int i = 0; i < count && i < names.Length; ++i)
        {
            // Empty names and "none" in any casing are skipped.
            if (string.IsNullOrEmpty(names[i]) || names[i].ToLower() == "none") continue;

            EffectSoundSourceContainer soundSourceContainer = new EffectSoundSourceContainer();
            // Sounds load in turn, each waiting for the one before.
            yield return owner.StartCoroutine(soundController.effectSoundManager.InitEffectSoundSource(soundEffectObject, names[i], soundSourceContainer));

            EffectSoundSource sound = soundSourceContainer.EffectSoundSource;
            if (sound != null)
            {
                // The volume read here is the base that every later scaling multiplies.
                AddLevelSound(names[i], new SoundSourceAndVolume() { sound = sound, volume = sound.GetVolume() });
            }
        }
    }

    /// <summary>
    /// Every sound joins levelSounds. The name checks run in order, so a name containing DoorOpen
    /// never reaches the general Door case.
    /// </summary>
    private void AddLevelSound(string soundName, SoundSourceAndVolume soundObj)
    {
        levelSounds.Add(soundObj);

        if (soundName.Contains("DoorOpen"))
        {
            soundDoorOpen = soundObj;
            return;
        }

        if (soundName.Contains("DoorClose"))
        {
            soundDoorClose = soundObj;
            return;
        }

        // a door sound named for neither (a level's main sound): the door's opening and closing
        if (soundName.Contains("Door"))
        {
            // ?? keeps a specific DoorOpen or DoorClose sound loaded earlier; a specific one
            // loaded later overwrites this one.
            soundDoorOpen = soundDoorOpen ?? soundObj;
            soundDoorClose = soundDoorClose ?? soundObj;
            return;
        }

        foreach (PickingHitBox.PickingObjectType type in System.Enum.GetValues(typeof(PickingHitBox.PickingObjectType)))
        {
            // A name such as "Room_Anvil" maps to Anvil. A later sound of the same type replaces
            // the earlier one, and a name matching nothing is kept only in levelSounds.
            if (soundName.EndsWith("_" + type.ToString()))
            {
                pickingSounds[type] = soundObj;
                return;
            }
        }
    }

    public void InitVolume()
    {
        foreach (SoundSourceAndVolume soundObj in levelSounds)
        {
            soundObj.sound.SetVolume(soundObj.volume * soundVolume);
        }

        foreach (SoundSourceAndVolume soundObj in actorSounds)
        {
            soundObj.sound.SetVolume(soundObj.volume * soundVolume);
        }
    }

    /// <summary>
    /// The sounds of an actor entering the level play at the level's volume.
    /// </summary>
    public void AddSoundsInLevel(Dictionary<string, SoundSourceAndVolume> sounds)
    {
        if (sounds == null)
            return;

        foreach (SoundSourceAndVolume soundObj in sounds.Values)
        {
            actorSounds.Add(soundObj);
            // A base volume of 0.8 at level volume 0.5 plays at 0.4.
            soundObj.sound.SetVolume(soundObj.volume * soundVolume);
        }
    }

    public void RemoveSoundsInLevel(Dictionary<string, SoundSourceAndVolume> sounds)
    {
        if (sounds == null)
            return;

        foreach (SoundSourceAndVolume soundObj in sounds.Values)
        {
            actorSounds.Remove(soundObj);
            // Restored to the stored base volume, without the level's scale.
            soundObj.sound.SetVolume(soundObj.volume);
        }
    }
}
