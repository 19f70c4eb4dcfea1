/*
 * Payloads for inn levels: a build request by LevelType with a development flag, the built level's
 * id, floor and timestamp, a reinforce request naming target level and heroes, and a boost request
 * by level instance id.
 */
using System.Collections.Generic;
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class BuildInnLevelRequestInfo
    {
        public LevelType LevelType;
        public bool IsDevelopment;
    }

    public class InnLevelBuiltInfo
    {
        public long NewLevelInstanceId;
        public int NewLevelFloor;
        public UTCDateTime BuiltTimestamp;
    }

    public class ReinforceInnLevelRequestInfo
    {
        public LevelType LevelType;
        public int TargetLevel;
        public List<long> Heroes;
    }

    public class BoostFloorReinforceRequestInfo
    {
        public long LevelInstanceID;
    }
}
