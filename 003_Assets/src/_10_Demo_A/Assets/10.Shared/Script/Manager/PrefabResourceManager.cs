/*
 * Loads a prefab asset from the bundle named "prefab." plus the lowercased prefabName plus
 * ".unity3d" into a PrefabContainer, and unloads that bundle. prefabName picks the bundle and
 * assetName picks the asset inside it.
 */
using UnityEngine;
using System.Collections;

// 프리팹 리소스 매니저  
public class PrefabResourceManager
{
    public IEnumerator GetPrefab(string prefabName, string assetName, PrefabContainer retContainer, string assetPathForEditor)
    {
        if (ResourceManager.LoadThroughAssetBundle)
        {
            string bundleName = ResourceManager.GetPrefabAssetName(prefabName);
            AssetResource resource = new AssetResource();
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, assetName, bundleName));
            // The container is filled only on the bundle path; when LoadThroughAssetBundle is
            // false it keeps whatever it held before.
            retContainer.Set(resource.Asset);
        }
    }

    public void UnloadPrefab(string prefabName, bool unloadAsset)
    {
        string bundleName = ResourceManager.GetPrefabAssetName(prefabName);
        GameInstance.Instance.AssetResourceLoader.UnloadAsset(bundleName, unloadAsset);
    }
}
