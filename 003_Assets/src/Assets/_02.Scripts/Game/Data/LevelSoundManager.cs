using UnityEngine;

/// <summary>
/// The effect sounds of one screen's levels (the inn's or the dungeon's): heard while the effect sound setting is on.
/// </summary>
public class LevelSoundManager
{
    public bool IsOn { get; private set; }

    public LevelSoundManager()
    {
        IsOn = true;
    }

    public void TurnOn()
    {
        IsOn = true;
    }

    public void TurnOff()
    {
        IsOn = false;
    }

    /// <summary>
    /// Mutes or unmutes the level sounds as the setting says.
    /// </summary>
    public void AdjustSounds()
    {
        Apply(IsOn);
    }

    /// <summary>
    /// The same, called where levels were just shown or their actors just made.
    /// </summary>
    public void AdjustSoundsExplicitly()
    {
        Apply(IsOn);
    }

    private void Apply(bool audible)
    {
        var sources = Object.FindObjectsOfType<EffectSoundSource>();
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].Muted = !audible;
        }
    }
}
