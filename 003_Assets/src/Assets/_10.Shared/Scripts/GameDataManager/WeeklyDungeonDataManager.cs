using System.Collections.Generic;
using System.Linq;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec.Battle.Stage;

// Weekly (day of the week) dungeons: how many were cleared today
public class WeeklyDungeonDataManager
{
    /// <summary>
    /// Weekly dungeons cleared today
    /// </summary>
    public int WeeklyDungeonClearedCount { get; private set; }

    /// <summary>
    /// The list was refreshed by hand today (once a day)
    /// </summary>
    public bool WeeklyDungeonListRefreshed { get; private set; }

    public WeeklyDungeonDataManager()
    {
    }

    public void Init(AccountInfo info)
    {
        WeeklyDungeonClearedCount = info.WeeklyDungeonCleraedCount;
        WeeklyDungeonListRefreshed = info.WeeklyDungeonListRefreshed;
    }

    /// <summary>
    /// The weekly dungeon stages open on today's day of the week
    /// </summary>
    public List<WeeklyDungeonStageSpec> GetStageSpecsOfTheDay()
    {
        var today = TimeManager.Today();
        return GameInstance.Instance.WeeklyDungeonStageSpec.AllSpecs
            .OfType<WeeklyDungeonStageSpec>()
            .Where(x => x.Week == today)
            .ToList();
    }

    public void SetClearedCount(int count)
    {
        WeeklyDungeonClearedCount = count;
    }

    public void SetListRefreshed()
    {
        WeeklyDungeonListRefreshed = true;
    }
}
