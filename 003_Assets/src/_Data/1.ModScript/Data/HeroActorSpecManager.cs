/*
 * Loads the hero actor table, gives every row a non-null sound array and a matching SoundCount,
 * and indexes rows by actor name. FindByName treats a missing name as an error and throws, rather
 * than returning null.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class HeroActorSpecManager
{
    private SpecLoader<HeroActorSpec> specManager;
    public Dictionary<string, HeroActorSpec> ActorNameMap = new Dictionary<string, HeroActorSpec>();

    public static HeroActorSpecManager Create()
    {
        HeroActorSpecManager manager = new HeroActorSpecManager();
        manager.specManager = new SpecLoader<HeroActorSpec>(ClientConstants.SpecName_HeroActorSpec);
        manager.Init();

        return manager;
    }

    private void Init()
    {
        List<HeroActorSpec> specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            HeroActorSpec spec = specs[i];
            // A missing sound array becomes empty, so SoundCount is 0 instead of a null reference.
            if (spec.SoundNames == null)
            {
                spec.SoundNames = new string[0];
            }

            spec.SoundCount = spec.SoundNames.Length;
            // Dictionary.Add throws on a duplicate or null ActorUniqueName, so every row needs a
            // unique, present name.
            ActorNameMap.Add(spec.ActorUniqueName, spec);
        }
    }

    public HeroActorSpec FindByName(string actorName)
    {
        HeroActorSpec spec = null;
        if (ActorNameMap.TryGetValue(actorName, out spec))
        {
            return spec;
        }

        // A null actorName never gets here, because TryGetValue throws ArgumentNullException on a
        // null key.
        throw new Exception("Failed to find HeroActorSpec : " + actorName);
    }
}
