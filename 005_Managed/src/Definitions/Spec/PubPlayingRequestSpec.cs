/*
 * A playing request: play, mission and spawn types, targets, a spawn time, a float spawn interval
 * range, a lifetime, a clear count and a quest bar icon.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class PubPlayingRequestSpec
    {
        public int UniqueID;
        public PubEmergencyRequestPlayType PlayType;
        public PubEmergencyRequestMissionType MissionType;
        public string TypeTarget;
        public PubEmergencyRequestSpawnType SpawnType;
        public int SpawnTime;
        public string TargetName;
        public float SpawnIntervalMin;
        public float SpawnIntervalMax;
        public int LifeTime;
        public int ClearConditionNum;
        public string QuestBarIcon;
    }
}
