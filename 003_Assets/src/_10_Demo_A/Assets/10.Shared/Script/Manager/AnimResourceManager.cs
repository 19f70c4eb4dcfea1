/*
 * Loads an actor's character animation clips into the caller's list, one name at a time from the
 * actor's animation bundle, but only when assets come through bundles; otherwise the list is left
 * untouched. UnloadAnimation drops that bundle from the shared loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Animation resource manager: an actor's clips stand in one bundle
public class AnimResourceManager
{
    public IEnumerator GetAnimations(string actorName, List<AnimationClip> retClips)
    {
        if (ResourceManager.LoadThroughAssetBundle)
        {
            string bundleName = ResourceManager.GetAnimationAssetName(actorName);
            string[] clipNames = ClientConstants.CharacterAnimationNames;
            for (int i = 0; i < clipNames.Length; i++)
            {
                // "None" entries name no clip and are skipped.
                if (clipNames[i] == "None")
                {
                    continue;
                }

                AssetResource resource = new AssetResource();
                // Each load is waited on, so the clips are added in table order.
                yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                    GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, clipNames[i], bundleName));

                AnimationClip clip = resource.Asset as AnimationClip;
                // A missing clip is left out, so the list can be shorter than the name table and
                // its indices need not match it.
                if (clip != null)
                {
                    retClips.Add(clip);
                }
            }
        }
    }

    public void UnloadAnimation(string actorName)
    {
        string bundleName = ResourceManager.GetAnimationAssetName(actorName);
        GameInstance.Instance.AssetResourceLoader.UnloadAsset(bundleName, true);
    }
}
