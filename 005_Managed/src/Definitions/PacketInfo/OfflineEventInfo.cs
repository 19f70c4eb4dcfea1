using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Same shape as the other event infos; EventInfo holds one of each for the gold and exp x2
    /// events.
    /// </summary>
    public class GuerrillaGoldx2EventInfo
    {
        public bool IsEvent;        // 이벤트 중인지 확인
        public UTCDateTime GMTEndTime;    // 이벤트 끝나는 시각
    }

    public class GuerrillaExpx2EventInfo
    {
        public bool IsEvent;        // 이벤트 중인지 확인
        public UTCDateTime GMTEndTime;    // 이벤트 끝나는 시각
    }
}
