/*
 * Loads the advent dungeon stage rows from the "AdventSpec_DungeonStage" table and adds each one
 * to the shared AllSpecs list of the base stage manager. It then runs the base initialisation for
 * StageType.AdventDungeon. It answers lookups by advent group, dungeon index and stage index. Use
 * Create, because the lookups only work once Init has filled specList.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Spec.Item;
using Inn.Network.API.Definitions.Types;
using Assets._10.Shared.Scripts.Spec.SpecLoader;

/// <summary>
/// Advent dungeon stage spec manager.
/// </summary>
public class AdventDungeonStageSpecManager : StageSpecManager
{
    private List<AdventDungeonStageSpec> specList = new List<AdventDungeonStageSpec>();

    public AdventDungeonStageSpecManager()
    {
    }

    public static AdventDungeonStageSpecManager Create()
    {
        AdventDungeonStageSpecManager specManager = new AdventDungeonStageSpecManager();

        specManager.Init ();

        return specManager;
    }

    private void Init()
    {
        SpecLoader<AdventDungeonStageSpec> loader = new SpecLoader<AdventDungeonStageSpec>("AdventSpec_DungeonStage");

        specList = loader.GetAllSpecList ();

        for (int i = 0; i < specList.Count; i++) 
        {
            AllSpecs.Add ((StageSpec)specList [i]);
        }

        // The base Init runs only after every loaded row is in AllSpecs, so it sees the full stage
        // list.
        Init (StageType.AdventDungeon);
    }

    /// <summary>
    /// 어드벤 던전의 스테이지중 특정한 던젼의 첫번째 스테이지를 반환.
    /// </summary>
    public AdventDungeonStageSpec FindFirstAdventDungeonStage(int adventID, int dungeonIndex)
    {
        // Returns the first match in table order, so "first stage" depends on the rows being
        // sorted by stage. Returns null when nothing matches.
        return specList.FirstOrDefault (x => x.GroupID == adventID && x.DungeonIndex == dungeonIndex);
    }

    /// <summary>
    /// Currents the advent all stage specs.
    /// </summary>
    public List<AdventDungeonStageSpec> CurrentAdventAllStageSpecs
    {
        get{ 
            // AdventGroupID is -1 when no advent is running, so the result is then normally an
            // empty list.
            return specList.FindAll (x => x.GroupID == GameInstance.Instance.AdventSpecManager.AdventGroupID);
        }
    }

    /// <summary>
    /// 던젼의 다음 특정 스테이지 리턴.
    /// </summary>
    /// <returns>The stage.</returns>
    public AdventDungeonStageSpec NextStage(AdventDungeonStageSpec spec)
    {
        // Matches only on group and StageIndex + 1 and ignores DungeonIndex. For the last stage of
        // a group it returns null.
        return specList.Find (x => x.GroupID == spec.GroupID && x.StageIndex == spec.StageIndex + 1);
    }
}
