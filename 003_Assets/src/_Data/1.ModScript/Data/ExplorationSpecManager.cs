/*
 * Builds two lookups in the constructor: exploration rows keyed by UniqueIndex, and guerrilla
 * stage names grouped by the dungeon event that can find them. The queries only read these
 * dictionaries and return null or an empty list on a miss.
 */
using System;
using System.Collections.Generic;
using Assets._10.Shared.Scripts.Spec.SpecLoader;
using Inn.Base.Common.Constant;
using Inn.Network.API.Definitions.Spec;

public class ExplorationSpecManager
{
    private Random random;

    private SpecLoader<ExplorationSpec> specManager;
    private SpecLoader<ExplorationEventFindGuerrillaSpec> findGuerrillaSpecManager;

    private Dictionary<int, ExplorationSpec> explorationMap = new Dictionary<int, ExplorationSpec>();
    private Dictionary<int, List<string>> guerrillaStageNamesByEvent = new Dictionary<int, List<string>>();

    public ExplorationSpecManager(Random random)
    {
        this.random = random;

        specManager = new SpecLoader<ExplorationSpec>(SharedConstants.SpecName_ExplorationSpec);
        findGuerrillaSpecManager = new SpecLoader<ExplorationEventFindGuerrillaSpec>(SharedConstants.SpecName_ExplorationFindDungeonEventSpec);

        var specs = specManager.GetAllSpecList();
        for (int i = 0; i < specs.Count; i++)
        {
            // The indexer overwrites on a repeated UniqueIndex, so the later row wins.
            explorationMap[specs[i].UniqueIndex] = specs[i];
        }

        var events = findGuerrillaSpecManager.GetAllSpecList();
        for (int i = 0; i < events.Count; i++)
        {
            List<string> names;
            // A DungeonEventId gets its list the first time it appears, and later rows with the
            // same ID append to it in table order; e.g. three rows for event 7 give event 7 a list
            // of three names.
            if (guerrillaStageNamesByEvent.TryGetValue(events[i].DungeonEventId, out names) == false)
            {
                names = new List<string>();
                guerrillaStageNamesByEvent.Add(events[i].DungeonEventId, names);
            }

            names.Add(events[i].GuerrillaStageUniqueName);
        }
    }

    public ExplorationSpec GetSpec(int uniqueIndex)
    {
        ExplorationSpec spec = null;
        explorationMap.TryGetValue(uniqueIndex, out spec);
        return spec;
    }

    public List<ExplorationSpec> GetAllSpecs()
    {
        return specManager.GetAllSpecList();
    }

    /// <summary>
    /// The guerrilla stages an exploration event can find
    /// </summary>
    public List<string> FindGuerrillaEventGuerrillaStageUniqueNameList(int dungeonEventId)
    {
        List<string> names;
        if (guerrillaStageNamesByEvent.TryGetValue(dungeonEventId, out names))
        {
            // This is the stored list itself, so a caller that changes it changes what later calls
            // return for that event.
            return names;
        }

        // Unknown event IDs get a fresh empty list, so callers never receive null.
        return new List<string>();
    }
}
