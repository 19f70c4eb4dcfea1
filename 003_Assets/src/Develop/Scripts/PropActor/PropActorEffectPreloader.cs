/*
 * Loads the main effect of every prop spec through one EffectLoader and later hands out loaded
 * effects by name. WaitPreload lets a caller's coroutine wait until Preload finishes.
 */
using UnityEngine;
using System.Collections;
using GameDataEnums;

public class PropActorEffectPreloader
{
    EffectLoader effectLoader;
    bool preloadDone;

    public PropActorEffectPreloader()
    {
        effectLoader = new EffectLoader();
    }

    public IEnumerator Preload()
    {
        preloadDone = false;

        foreach (var specMap in GameInstance.Instance.PropActorSpec.ActorNameMap)
        {
            // Effects load one after another, each waiting for the previous coroutine to finish.
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(effectLoader.LoadEffect(specMap.Value.EffectMain));
        }

        preloadDone = true;
    }

    public IEnumerator WaitPreload()
    {
        while (!preloadDone)
            yield return null;
    }

    public GameObject GetEffect(string pathName)
    {
        var eff = effectLoader.GetEffect(pathName);
        return eff;
    }
}
