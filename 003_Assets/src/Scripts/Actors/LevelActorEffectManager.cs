using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The particle effects placed in a level: started once the level is loaded, and destroyed with it.
/// </summary>
public class LevelActorEffectManager
{
    private LevelActor owner;
    private List<ParticleSystem> effects = new List<ParticleSystem>();

    public LevelActorEffectManager(LevelActor owner)
    {
        this.owner = owner;
    }

    public IEnumerator LoadEffects()
    {
        effects.Clear();
        effects.AddRange(owner.GetComponentsInChildren<ParticleSystem>(true));

        for (int i = 0; i < effects.Count; ++i)
        {
            effects[i].Play();
        }

        yield break;
    }

    public void UnloadEffects()
    {
        for (int i = 0; i < effects.Count; ++i)
        {
            if (effects[i] != null)
            {
                effects[i].Stop();
                Object.Destroy(effects[i].gameObject);
            }
        }

        effects.Clear();
    }
}
