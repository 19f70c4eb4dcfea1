/*
 * Loads UI atlases described by the atlas spec into a map keyed by unique name and hands them out
 * through GetAtlas. LoadAtlasAssetsCoroutine walks every spec entry not marked synopsis-only.
 * LoadAtlasAssetsForSynopsisCoroutine reads the "AssetSpec_atlas" spec and takes only the
 * synopsis-only entries. Both run LoadAtlasPrefab one atlas at a time on the ResourceManager's
 * coroutine runner; it fetches the prefab, instantiates it, stores it, attaches its material and
 * reparents it under the ResourceManager. GetAtlas returns only what these coroutines have stored,
 * so a lookup made before loading finishes gets null.
 */
using System.Collections;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using LathGames.ScipTableDataSerializer.Runtime;
using UnityEngine;

public class AtlasLoader
{
    /// <summary>
    /// Keyed by the spec's unique name, not by the atlas name the spec resolves; a failed load
    /// stores a null entry rather than leaving the key absent.
    /// </summary>
    private Dictionary<string, UIAtlas> AtlasAssetsMap = new Dictionary<string, UIAtlas>(); // 로당필요

    /// <summary>
    /// Static, so subscribers hear about completion from any instance; it is raised once at the end
    /// of each finished LoadAtlasAssetsCoroutine run that has subscribers.
    /// </summary>
    public static event System.Action OnUIAssetLoadDone;
    public bool UIAssetLoadDone { get; private set; }

    public AtlasLoader()
    {
        // The subscription is made only if a GameInitializer exists when this loader is
        // constructed; otherwise this class never unloads the title atlas texture.
        if (GameInstance.Instance.GlobalObjects.GameInitializer != null)
        {
            GameInstance.Instance.GlobalObjects.GameInitializer.OnLoadingScreenClosed += UnloadTitleAssets;
        }
    }

    private void UnloadTitleAssets()
    {
        Resources.UnloadAsset(GameInstance.Instance.ResourceManager.TitleAtlas.texture);
    }

    /// <summary>
    /// Returns null both for names never loaded and for names whose prefab failed to load.
    /// </summary>
    public UIAtlas GetAtlas(string name)
    {
        UIAtlas atlas;
        if (AtlasAssetsMap.TryGetValue(name, out atlas))
        {
            return atlas;
        }

        return null;
    }

    public IEnumerator LoadAtlasAssetsCoroutine(GameInitializer gameInitializer)
    {
        // Reset first, so UIAssetLoadDone reads false for the whole run, including a repeated run.
        UIAssetLoadDone = false;

        foreach (var Data in GameInstance.Instance.AtlasSpec.GetAllList())
        {
            if (Data.IsSynopOnly)
            {
                continue;
            }
            // Waiting on each load keeps the atlases loading one after another, so the loading bar
            // advances by 2 per atlas in spec order.
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(LoadAtlasPrefab(Data.UniqueName));
            GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(2);
        }

        UIAssetLoadDone = true;
        if (OnUIAssetLoadDone != null)
        {
            OnUIAssetLoadDone();
        }
    }

    public IEnumerator LoadAtlasAssetsForSynopsisCoroutine()
    {
        List<AtlasAssetSpec> atlasAssetSpecList = new SpecLoader<AtlasAssetSpec>("AssetSpec_atlas").GetAllSpecList();
        foreach (var spec in atlasAssetSpecList)
        {
            if (spec.IsSynopOnly == false)
            {
                continue;
            }

            yield return GameInstance.Instance.ResourceManager.StartCoroutine(LoadAtlasPrefab(spec.UniqueName));
        }
    }

    private IEnumerator LoadAtlasPrefab(string name)
    {
        PrefabContainer prefabContainer = new PrefabContainer();

        string atlasName = GameInstance.Instance.AtlasSpec.GetAtlasName(name);

        // PathForEditor에서는 오토렘을 통해서 불러 올 것
        string prefabPathForEditer = "Assets/03.Prefabs/Atlas/" + name + "/" + atlasName + ".prefab";
        yield return GameInstance.Instance.ResourceManager.StartCoroutine(
                GameInstance.Instance.PrefabResourceManager.GetPrefab(atlasName, atlasName, prefabContainer, prefabPathForEditer)
            );
        // A missing prefab still records the name with a null value, so GetAtlas reports the
        // failure the same way as an unknown name.
        UIAtlas atlas = prefabContainer.Prefab != null ? CommonProcedure.CreateInstance<UIAtlas>(prefabContainer.Prefab) : null;
        AtlasAssetsMap[name] = atlas;
        if (atlas != null)
        {
            // The material is attached before reparenting; both steps are skipped when
            // instantiation produced nothing.
            yield return GameInstance.Instance.ResourceManager.StartCoroutine(LoadAtlasMaterialThroughAssetBundle(atlas, name));
        }

        if (atlas != null)
        {
            atlas.gameObject.transform.parent = GameInstance.Instance.ResourceManager.transform;
        }
    }

    private IEnumerator LoadAtlasMaterialThroughAssetBundle(UIAtlas atlas, string name)
    {
        MaterialContainer matContainer = new MaterialContainer();

        string atlasName = GameInstance.Instance.AtlasSpec.GetAtlasName(name);

        // PathForEditor에서는 오토렘을 통해서 불러 올 것
        string matPathForEditor = "Assets/03.Prefabs/Atlas/" + name + "/" + atlasName + ".mat";

        yield return GameInstance.Instance.ResourceManager.StartCoroutine(
            GameInstance.Instance.MaterialResourceManager.GetMaterial(
                matContainer, atlasName,
                matPathForEditor));
        // If the material lookup found nothing, the atlas ends up with a null spriteMaterial.
        atlas.spriteMaterial = matContainer.Material;
    }
}
