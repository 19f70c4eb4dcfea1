/*
 * Caches loaded assets per bundle name and then per asset name. LoadAsset reads from Resources
 * with the type that the bundle name's kind prefix gives. UnloadAsset releases a bundle's assets
 * and forgets the bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Asset bundle loader: reads an asset by its bundle (kind.name.unity3d) and keeps it per bundle
public class AssetResrouceLoader
{
    private Dictionary<string, Dictionary<string, UnityEngine.Object>> loadedBundles = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();

    public IEnumerator LoadAsset(AssetResource resource, string assetName, string bundleName)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        // The first request for a bundle creates its table.
        if (loadedBundles.TryGetValue(bundleName, out bundle) == false)
        {
            bundle = new Dictionary<string, UnityEngine.Object>();
            loadedBundles.Add(bundleName, bundle);
        }

        UnityEngine.Object asset;
        if (bundle.TryGetValue(assetName, out asset) == false)
        {
            // A null result is cached too, so that name is not tried again until the bundle is
            // unloaded.
            asset = Resources.Load(assetName, GetAssetType(bundleName));
            bundle[assetName] = asset;
        }

        resource.Asset = asset;
        // The load has already finished; yielding once lets callers start this as a coroutine and
        // wait on it.
        yield break;
    }

    public void UnloadAsset(string bundleName, bool unloadAllLoadedObjects)
    {
        Dictionary<string, UnityEngine.Object> bundle;
        if (loadedBundles.TryGetValue(bundleName, out bundle) == false)
        {
            return;
        }

        if (unloadAllLoadedObjects)
        {
            foreach (var asset in bundle.Values)
            {
                // Resources.UnloadAsset takes only individual assets, not GameObjects, so prefabs
                // are skipped.
                if (asset != null && (asset is GameObject) == false)
                {
                    Resources.UnloadAsset(asset);
                }
            }
        }

        // The bundle is forgotten even when its assets are not unloaded, so the next request loads
        // them again.
        loadedBundles.Remove(bundleName);
    }

    // The bundle name starts with the asset kind (see ResourceManager.Get...AssetName)
    private static Type GetAssetType(string bundleName)
    {
        // The kind is the text before the first dot: "animation.hero.unity3d" gives "animation",
        // which maps to AnimationClip. With no dot, IndexOf gives -1, the length becomes 0 and the
        // kind is empty, which falls to the default.
        string kind = bundleName.Substring(0, Math.Max(0, bundleName.IndexOf('.')));
        switch (kind)
        {
            case "prefab":
                return typeof(GameObject);
            case "audioclip":
                return typeof(AudioClip);
            case "material":
                return typeof(Material);
            case "animation":
                return typeof(AnimationClip);
            case "texture":
            case "faceicon_texture":
            case "skillicon_texture":
            case "itemicon_texture":
                return typeof(Texture2D);
            case "text":
                return typeof(TextAsset);
            default:
                return typeof(UnityEngine.Object);
        }
    }
}
