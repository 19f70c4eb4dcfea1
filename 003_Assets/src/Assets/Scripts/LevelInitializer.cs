/*
 * Builds the inn's level objects during startup and lets the caller wait on each one.
 * BuildLevelInstance creates a LevelData from server info and records it as unfinished. It places
 * the level by floor or at the top, initialises its NPCs, then marks it done.
 * WaitForLevelBuildAndAttachUI polls for the level with the same spec, attaches its base UI once
 * done, and removes the entry. A build must therefore register before the matching wait looks it
 * up.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using gartaVel.Engine.Time;
using UnityEngine;

public class LevelInitializer
{
    /// <summary>
    /// Maps each level being built to whether its build has finished; entries are removed once
    /// their UI is attached.
    /// </summary>
    private Dictionary<LevelData, bool> buildDoneLevels = new Dictionary<LevelData, bool>();

    public LevelInitializer()
    {
    }

    public IEnumerator InitLevelBottomDeco(GameInitializer gameInitializer)
    {
        // Decoration is added at floor indices 0 and -1 in turn, each adding one progress unit.
        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.Instance.PlayerData.LevelManager.AddInnDecoration(0));
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);

        yield return GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.Instance.PlayerData.LevelManager.AddInnDecoration(-1));
        GameInstance.Instance.GlobalObjects.MainUiConnector.LoadingScreen.AddCurrentLoadingValue(1);
    }

    public IEnumerator BuildLevelInstance(LevelInfo info, bool hasFloor)
    {
        // This local shadows the GameInstance type, which is why the lines below reach the type
        // through global::.
        var GameInstance = global::GameInstance.Instance;

        var lvData = new LevelData();
        lvData.InstanceID = info.InstanceID;
        lvData.Spec = GameInstance.LevelSpec.FindByName(info.SpecName);
        lvData.Name = lvData.Spec.UniqueName;
        lvData.Level = info.Level;
        lvData.Status.RawFlag = info.RawStatusFlag;
        // Registered as unfinished before the first yield, so a waiting coroutine can already find
        // the entry.
        buildDoneLevels[lvData] = false;

        if (hasFloor)
        {
            // With a floor, the level goes to the floor given in the info; otherwise it is placed
            // at the top.
            yield return global::GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.PlayerData.LevelManager.AddLevelDataExplicitlyAt(lvData, info.floor));
        }
        else
        {
            yield return global::GameInstance.Instance.LevelActorManager.StartCoroutine(GameInstance.PlayerData.LevelManager.AddLevelDataAtTop(lvData));
        }

        // NPCs are initialised only after the level has been placed, and only then is the level
        // marked done.
        yield return global::GameInstance.Instance.ActorController.StartCoroutine(GameInstance.PlayerData.LevelManager.InitNPCs(lvData));

        buildDoneLevels[lvData] = true;
    }

    public IEnumerator WaitForLevelBuildAndAttachUI(LevelInfo info)
    {
        var levelSpec = GameInstance.Instance.LevelSpec.FindByName(info.SpecName);

        while (true)
        {
            // Levels are matched by spec, not by instance ID, so if two entries share a spec the
            // first one found is used.
            var lvData = buildDoneLevels.Keys.FirstOrDefault(x => x.Spec == levelSpec);
            var done = buildDoneLevels[lvData];

            if (done)
            {
                UiProcedure.AttachLevelBaseUI(lvData);
                // Removing the entry after the UI is attached means a later wait for the same spec
                // picks the next matching level.
                buildDoneLevels.Remove(lvData);
                break;
            }

            yield return null;
        }
    }
}
