/*
 * Loads the level actor table, then adds feature flags and animation clip data to its rows from
 * two further tables. LevelActorSpecManager must be created first, because the feature and anim
 * managers take it and look each of their rows up in its SpecNameMap by actor name. Rows that name
 * an unknown actor are logged and skipped. Both managers change the shared LevelActorSpec objects
 * in place, so anyone holding those specs sees the added FeatureTypes and ClipData.
 */
using System.Collections.Generic;
using gartaVel.Engine.Log;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

public class LevelActorFeatureSpecManager
{
    public SpecLoader<LevelActorFeatureSpec> specManager;

    public static LevelActorFeatureSpecManager Create(LevelActorSpecManager manager)
    {
        LevelActorFeatureSpecManager res = new LevelActorFeatureSpecManager();

        res.specManager = new SpecLoader<LevelActorFeatureSpec>("LevelActorFeatureSpec_Data");

        res.Init(manager);

        return res;
    }

    private void Init(LevelActorSpecManager manager)
    {
        List<LevelActorFeatureSpec> specList = specManager.GetAllSpecList();
        for (int i = 0; i < specList.Count; i++)
        {
            LevelActorFeatureSpec featureSpec = specList[i];
            LevelActorSpec actorSpec = null;
            if (!manager.SpecNameMap.TryGetValue(featureSpec.LevelActorName, out actorSpec))
            {
                LoggerLT.Log("Failed to find LevelActor:" + featureSpec.LevelActorName);
                continue;
            }

            // Each true flag appends its LevelFeatureType in a fixed order, from Door through
            // Portal. Two feature rows for the same actor append twice, so FeatureTypes can hold
            // duplicates.
            if (featureSpec.FeatureDoor)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.Door);
            }

            if (featureSpec.FeatureSit)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.Sit);
            }

            if (featureSpec.FeatureSleepL)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.SleepL);
            }

            if (featureSpec.FeatureSleepR)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.SleepR);
            }

            if (featureSpec.GenuineFusion)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.GenuineFusion);
            }

            if (featureSpec.Fusion)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.Fusion);
            }

            if (featureSpec.FusionL)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.FusionL);
            }

            if (featureSpec.FusionR)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.FusionR);
            }

            if (featureSpec.Portal)
            {
                actorSpec.FeatureTypes.Add(LevelFeatureType.Portal);
            }
        }
    }
}

public class LevelActorSpecManager
{
    public SpecLoader<LevelActorSpec> specManager;

    public Dictionary<string, LevelActorSpec> SpecNameMap = new Dictionary<string, LevelActorSpec>();
    public List<LevelActorSpec> SpecList = new List<LevelActorSpec>();

    /// <summary>
    /// Init leaves this list empty, and SelectRandomPvpLevelActor returns null while it has no
    /// entries.
    /// </summary>
    public List<LevelActorSpec> PvpList = new List<LevelActorSpec>();

    public static LevelActorSpecManager Create()
    {
        LevelActorSpecManager res = new LevelActorSpecManager();

        res.specManager = new SpecLoader<LevelActorSpec>("LevelActorSpec_Data");

        res.Init();

        return res;
    }

    private void Init()
    {
        List<LevelActorSpec> specList = specManager.GetAllSpecList();
        for (int i = 0; i < specList.Count; i++)
        {
            LevelActorSpec spec = specList[i];
            {
                // Every actor gets exactly one sound, its SoundMain, so SoundNames has length 1
                // and SoundCount is 1 even when SoundMain is empty.
                spec.SoundNames = new string[1];
                spec.SoundCount = 1;
                spec.SoundNames[0] = spec.SoundMain;
            }

            // Both sides are lowercased, so "none", "NONE" and "None" all become an empty string.
            // A null NpcActorName would throw at ToLower.
            if (spec.NpcActorName.ToLower() == "None".ToLower())
            {
                spec.NpcActorName = string.Empty;
            }

            // The indexer overwrites, so a repeated UniqueName keeps only the last row in the map,
            // while SpecList still holds both.
            SpecNameMap[spec.UniqueName] = spec;
            SpecList.Add(spec);
        }
    }

    public LevelActorSpec FindByName(string uniqueName)
    {
        LevelActorSpec res = null;
        if (SpecNameMap.TryGetValue(uniqueName, out res))
        {
            return res;
        }

        // Unlike the TryGetValue lookups in the other managers, an unknown name throws here
        // instead of being skipped or returning null.
        throw new System.Exception("Failed to find LevelSpecName : " + uniqueName);
    }

    public LevelActorSpec SelectRandomPvpLevelActor()
    {
        if (PvpList.Count == 0)
        {
            return null;
        }

        // The modulo folds the draw into the list's range. With 5 entries, a draw of 17 selects
        // index 17 % 5 = 2.
        return PvpList[GameInstance.Instance.RandomGenerator.Next() % PvpList.Count];
    }
}

public class LevelAnimSpecManager
{
    public SpecLoader<LevelAnimSpec> specManager;

    public static LevelAnimSpecManager Create(LevelActorSpecManager manager)
    {
        LevelAnimSpecManager res = new LevelAnimSpecManager();

        res.specManager = new SpecLoader<LevelAnimSpec>("LevelAnimSpec_Data");

        res.Init(manager);

        return res;
    }

    private void Init(LevelActorSpecManager manager)
    {
        List<LevelAnimSpec> clipSpecList = specManager.GetAllSpecList();
        for (int i = 0; i < clipSpecList.Count; i++)
        {
            LevelAnimSpec clipSpec = clipSpecList[i];
            LevelActorSpec actorSpec = null;
            if (!manager.SpecNameMap.TryGetValue(clipSpec.LevelActorName, out actorSpec))
            {
                LoggerLT.Log("Failed to find LevelActor:" + clipSpec.LevelActorName);
                continue;
            }

            LevelClipSpec clipData = new LevelClipSpec();
            clipData.IsLooping = clipSpec.IsLoopping;
            // The indexer replaces an existing entry, so the last row for a given actor and clip
            // name wins.
            actorSpec.ClipData[clipSpec.ClipName] = clipData;
        }
    }
}
