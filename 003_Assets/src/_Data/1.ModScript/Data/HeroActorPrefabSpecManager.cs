/*
 * Loads the hero actor prefab table and exposes it as a public dictionary keyed by actor name;
 * there is no lookup method, so callers read ActorNameMap directly.
 */
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class HeroActorPrefabSpecManager
{
    private SpecLoader<HeroActorPrefabSpec> specManager;
    public Dictionary<string, HeroActorPrefabSpec> ActorNameMap = new Dictionary<string, HeroActorPrefabSpec>();

    public static HeroActorPrefabSpecManager Create()
    {
        HeroActorPrefabSpecManager manager = new HeroActorPrefabSpecManager();
        manager.specManager = new SpecLoader<HeroActorPrefabSpec>(ClientConstants.SpecName_HeroActorPrefabSpec);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        List<HeroActorPrefabSpec> specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            // The indexer is used, so a repeated ActorUniqueName keeps the last row instead of
            // throwing.
            ActorNameMap[specs[i].ActorUniqueName] = specs[i];
        }
    }
}
