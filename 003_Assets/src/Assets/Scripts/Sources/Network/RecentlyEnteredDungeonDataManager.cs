/*
 * Remembers which stage the player last entered in scenario dungeons (one per dungeon index), in
 * the weekly dungeon and in the guerrilla dungeon, stored as stage unique names. LoadFromServer
 * fills the fields from account info, and the setters overwrite them when a stage is entered. The
 * getters turn a stored name back into a stage spec and return null when the name is empty or the
 * stage is not currently available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inn.Client.Network.RawClients;
using Inn.Network.API.Definitions.PacketInfo;
using PacketInfo = Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;
using Inn.Network.API.Definitions.Types;

public class RecentlyEnteredDungeonDataManager
{
    /// <summary>
    /// Keyed by dungeon index, with the stage unique name as the value; an empty string means no
    /// stage is recorded.
    /// </summary>
    private Dictionary<int, string> scenarioDungeon;

    private string dailyDungeon;

    private string guerrillaDungeon;

    //=============================================================================
    // Creation & Destruction
    //=============================================================================
    public RecentlyEnteredDungeonDataManager()
    {
    }
    //=============================================================================
    // Public methods
    //=============================================================================
    public void LoadFromServer(PacketInfo.AccountInfo info)
    {
        scenarioDungeon = info.RecentlyEnteredScenarioDungeon;

        // The daily field is filled from the account's weekly-dungeon value.
        dailyDungeon = info.RecentlyEnteredWeeklyDungeon;

        guerrillaDungeon = info.RecentlyEnteredGuerrillaDungeon;
    }

    public StageSpec GetRecentlyEnteredScenarioDungeon(int dungeonIndex)
    {
        // Dictionary indexing throws KeyNotFoundException for an index the server did not send.
        if (scenarioDungeon[dungeonIndex] == string.Empty)
        {
            return null;
        }

        return GameInstance.Instance.ScenarioDungeonStageSpec.FindByName(scenarioDungeon[dungeonIndex]);
    }

    public StageSpec GetRecentlyEnteredDailyDungeon()
    {
        if (dailyDungeon == string.Empty)
        {
            return null;
        }

        var stageSpec = GameInstance.Instance.WeeklyDungeonStageSpec.FindByName(dailyDungeon);
        // A weekly stage is returned only if it is in today's set of stages, so a name remembered
        // from another day gives null.
        if (GameInstance.Instance.WeeklyDungeonDataManager.GetStageSpecsOfTheDay().Contains(stageSpec as WeeklyDungeonStageSpec))
        {
            return stageSpec;
        }

        return null;
    }

    public StageSpec GetRecentlyEnteredGuerrillaDungeon()
    {
        if (guerrillaDungeon == string.Empty)
        {
            return null;
        }

        var stageSpec = GameInstance.Instance.GuerrillaDungeonStageSpec.FindByName(guerrillaDungeon);
        // The guerrilla stage is returned only while its name is among the opened stage names.
        if (GameInstance.Instance.GuerrillaDungeonDataManager.GetOpenedStageNames().Contains(guerrillaDungeon))
        {
            return stageSpec;
        }

        return null;
    }

    public void SetRecentlyEnteredScenarioDungeon(ScenarioDungeonStageSpec spec)
    {
        // This writes into the dictionary loaded from the server, so LoadFromServer must run
        // first.
        scenarioDungeon[spec.DungeonIndex] = spec.UniqueName;
    }

    public void SetRecentlyEnteredDailyDungeon(WeeklyDungeonStageSpec spec)
    {
        dailyDungeon = spec.UniqueName;
    }

    public void SetRecentlyEnteredGuerrillaDungeon(GuerrillaDungeonStageSpec spec)
    {
        guerrillaDungeon = spec.UniqueName;
    }
}
