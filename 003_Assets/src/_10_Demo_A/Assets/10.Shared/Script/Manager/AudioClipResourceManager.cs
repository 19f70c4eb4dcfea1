/*
 * Loads an audio clip from its bundle through the shared loader when assets come through bundles.
 */
using System.Collections;
using UnityEngine;

// Audio clip resource manager
public class AudioClipResourceManager
{
    public IEnumerator GetAudioClip(AudioClipContainer retContainer, string clipName, string clipPathForEditor)
    {
        AudioClip clip = null;

        if (ResourceManager.LoadThroughAssetBundle)
        {
            string bundleName = ResourceManager.GetAudioClipAssetName(clipName);
            AssetResource resource = new AssetResource();
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, clipName, bundleName));
            clip = resource.Asset as AudioClip;
        }
        // The container is always set, to null when bundles are off or the clip is missing, so
        // callers check it after the coroutine ends.
        retContainer.Set(clip);
    }
}
