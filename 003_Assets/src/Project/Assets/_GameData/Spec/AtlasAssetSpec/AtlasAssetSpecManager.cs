/*
 * Loads atlas rows keyed by UniqueName and returns the atlas name column that matches the player's
 * account language.
 */
using UnityEngine;
using System.Collections.Generic;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class AtlasAssetSpec
{
    public string UniqueName;
    public bool IsSynopOnly;
    public string Korean;
    public string Chinese;
    public string English;
    public string Japanese;
}

public class AtlasAssetSpecManager {

    private SpecLoader<AtlasAssetSpec> specManager;

    private Dictionary<string, AtlasAssetSpec> specMap;
    private List<AtlasAssetSpec> list;

    public AtlasAssetSpecManager()
    {
    }

    public static AtlasAssetSpecManager Create()
    {
        AtlasAssetSpecManager specManager = new AtlasAssetSpecManager();
        specManager.specManager = new SpecLoader<AtlasAssetSpec>("AssetSpec_atlas");

        specManager.Init();

        return specManager;
    }

    void Init()
    {
        list = specManager.GetAllSpecList();

        specMap = new Dictionary<string, AtlasAssetSpec>();

        for(int i = 0; i < list.Count; i++)
        {
            // Assigning by indexer means a later row with the same UniqueName replaces the earlier
            // one without an error.
            specMap[list[i].UniqueName] = list[i];
        }
    }

    public string GetAtlasName(string name)
    {
        AtlasAssetSpec spec;
        if (specMap.TryGetValue(name, out spec))
        {
            // Kakao uses the English column. Unknown names and languages not listed here return
            // string.Empty.
            switch (GameInstance.Instance.PlayerData.AccountData.AccountLang)
            {
                case LanguageType.Korean: return spec.Korean;
                case LanguageType.China:  return spec.Chinese;
                case LanguageType.English: return spec.English;
                case LanguageType.Japanese: return spec.Japanese;
                case LanguageType.Kakao: return spec.English;
            }
        }

        return string.Empty;
    }

    public List<AtlasAssetSpec> GetAllList()
    {
        return list;
    }
}
