/*
 * An acting request: play and mission types, a mission target, a clear count and a notification
 * icon flag.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class PubActingRequestSpec
    {
        public int UniqueID;
        public PubRareRequestPlayType PlayType;
        public PubRareRequestMissionType MissionType;
        public string MissionTarget;
        public int ClearConditionNum;
        public bool NeedNotificationIcon;
    }
}
