/*
 * Loads bedroom specs at construction and looks them up by BedroomLevel.
 */
using Inn.Network.API.Definitions.Spec;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using System.Collections.Generic;

public class BedroomSpecManager
{
    private Dictionary<int /*Level*/, BedroomSpec> levelToSpecMap;

    public BedroomSpecManager()
    {
        InitBedroomSpecs();
    }

    private void InitBedroomSpecs()
    {
        levelToSpecMap = new Dictionary<int, BedroomSpec>();

        var specLoader = new SpecLoader<BedroomSpec>("BedroomSpec_Data");
        var specList = specLoader.GetAllSpecList();

        for (int i = 0; i < specList.Count; ++i)
        {
            var spec = specList[i];
            // Add throws if two rows share a BedroomLevel.
            levelToSpecMap.Add(spec.BedroomLevel, spec);
        }
    }

    public BedroomSpec GetSpec(int level)
    {
        // An unknown level throws KeyNotFoundException rather than returning null.
        return levelToSpecMap[level];
    }
}
