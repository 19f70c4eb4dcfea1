/*
 * Models one bed slot in a bedroom: its fixed identity (owning bedroom actor, left or right bed
 * row, index within that row) and its current occupancy (hero, level, start and finish time). The
 * bed manager creates these objects and fills or clears them.
 */
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;
using UnityEngine;

public class Bed
{
    public Bedroom_01_Actor Bedroom { get; private set; }
    public LevelFeatureType BedType { get; private set; }
    public int BedIndex { get; private set; }

    // 상태
    public HeroData User { get; private set; }
    public int BedLevel { get; private set; }
    public UTCDateTime StartTime { get; private set; }
    public UTCDateTime FinishTime { get; private set; }

    public Bed(Bedroom_01_Actor bedroom, LevelFeatureType bedType, int bedIndex)
    {
        Bedroom = bedroom;
        BedType = bedType;
        BedIndex = bedIndex;

        User = null;
    }

    public void SetUser(HeroData user, int bedLevel, UTCDateTime startTime, UTCDateTime finishTime)
    {
        User = user;
        BedLevel = bedLevel;
        StartTime = startTime;
        FinishTime = finishTime;
    }

    /// <summary>
    /// Only User is reset here, so BedLevel, StartTime and FinishTime keep the previous occupant's
    /// values until the next SetUser call.
    /// </summary>
    public void Clear()
    {
        User = null;
    }
}
