/*
 * Loads the sound source settings table once and indexes it by sound name, so GetVolume is a
 * single dictionary lookup. Only Create sets the loader and runs Init; an instance made with new
 * has an empty map and gives 1.0 for every sound.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class SoundSourceSettingSpecManager
{
    private SpecLoader<SoundSourceSettingSpec> specManager;
    private Dictionary<string, SoundSourceSettingSpec> settingMap = new Dictionary<string, SoundSourceSettingSpec>();

    public static SoundSourceSettingSpecManager Create()
    {
        SoundSourceSettingSpecManager manager = new SoundSourceSettingSpecManager();
        manager.specManager = new SpecLoader<SoundSourceSettingSpec>(ClientConstants.SpecName_SoundSpec_SoundSourceSetting);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            // When two rows share a SoundName, the later row replaces the earlier one.
            settingMap[specs[i].SoundName] = specs[i];
        }
    }

    /// <summary>
    /// The volume of a sound (full volume when the table does not name it)
    /// </summary>
    public float GetVolume(string soundName)
    {
        SoundSourceSettingSpec spec;
        if (soundName != null && settingMap.TryGetValue(soundName, out spec))
        {
            return spec.Volume;
        }

        return 1.0f;
    }
}
