/*
 * Party payloads for three dungeon modes each pair an instance id and target stage name with a
 * list of per-hero entries holding an instance id and a dead flag. The weekly form also records
 * its entry time, and the scenario form carries a tutorial flag. DungeonPartyInfo is a
 * mode-neutral variant with a PartyType and bare hero ids.
 */
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class GuerrillaDungeonPartyInfo
    {
        public long InstanceID;
        public string TargetStageSpec;
        public List<GuerrillaPartyMemeberInfo> HeroList;
    }

    public class GuerrillaPartyMemeberInfo
    {
        public long HeroInstanceId;
        public bool IsDead;
    }

    public class WeeklyDungeonPartyInfo
    {
        public long InstanceID;
        public string TargetStageSpec;
        public UTCDateTime EnteredTime;
        public List<WeeklyPartyMemeberInfo> HeroList;
    }

    public class WeeklyPartyMemeberInfo
    {
        public long HeroInstanceId;
        public bool IsDead;
    }

    public class ScenarioDungeonPartyInfo
    {
        public long InstanceID;
        public string TargetStageSpec;
        public bool IsInTutorial;
        public List<ScenarioPartyMemeberInfo> HeroList;
    }

    public class ScenarioPartyMemeberInfo
    {
        public long HeroInstanceId;
        public bool IsDead;
    }

    public class DungeonPartyInfo
    {
        public long InstanceID;
        public PartyType TargetDungeonType;
        public List<long> HeroList;

        /// <summary>
        /// Starts at id 0 with an empty hero list, so HeroList is not null after construction; the
        /// three mode-specific classes have no constructor, so their HeroList fields start null.
        /// </summary>
        public DungeonPartyInfo()
        {
            InstanceID = 0;
            HeroList = new List<long>();
        }
    }
}
