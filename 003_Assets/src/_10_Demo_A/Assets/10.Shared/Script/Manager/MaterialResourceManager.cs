/*
 * Loads a material from its asset bundle into a MaterialContainer and unloads that bundle by name.
 * The bundle name comes from ResourceManager.GetMaterialAssetName, so "Hero" maps to
 * "material.hero.unity3d". When LoadThroughAssetBundle is false, the container receives null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 머터리얼 리소스 매니저 
public class MaterialResourceManager
{
    public IEnumerator GetMaterial(MaterialContainer retContainer, string matName, string matPathForEditor)
    {
        Material mat = null;


        // 머티리얼은 폴더구조를 빌드해서는 안됨
        // cashe기능이 잘 작동되지 않기때문
        if (ResourceManager.LoadThroughAssetBundle)
        {
            string bundleName = ResourceManager.GetMaterialAssetName(matName);
            AssetResource resource = new AssetResource();
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.AssetResourceLoader.LoadAsset(resource, matName, bundleName));
            mat = resource.Asset as Material;
        }
        // Set is called on both paths, so after yielding the caller can always read the container,
        // even when it holds null.
        retContainer.Set(mat);
    }

    public void UnloadMaterial(string actorName)
    {
        string bundleName = ResourceManager.GetMaterialAssetName(actorName);
        GameInstance.Instance.AssetResourceLoader.UnloadAsset(bundleName, true);
    }
}
