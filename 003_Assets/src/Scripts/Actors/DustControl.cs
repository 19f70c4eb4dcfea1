using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The dust falling in a dungeon level while it shakes: the level's dust particle systems
/// (named "...Dust...") play while shaking.
/// </summary>
public class DustControl
{
    private List<ParticleSystem> dusts = new List<ParticleSystem>();

    public DustControl(LevelActor levelActor)
    {
        foreach (ParticleSystem particle in levelActor.GetComponentsInChildren<ParticleSystem>(true))
        {
            if (particle.gameObject.name.Contains("Dust"))
            {
                dusts.Add(particle);
            }
        }
    }

    public void BeginShaking()
    {
        for (int i = 0; i < dusts.Count; ++i)
        {
            dusts[i].gameObject.SetActive(true);
            dusts[i].Play();
        }
    }

    public void StopShaking()
    {
        for (int i = 0; i < dusts.Count; ++i)
        {
            dusts[i].Stop();
        }
    }
}
