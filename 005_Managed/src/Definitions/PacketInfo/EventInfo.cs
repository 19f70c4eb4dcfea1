using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// These four event types have the same fields, but each has its own slot in EventInfo, so they
    /// are not interchangeable.
    /// </summary>
    public class HonorHeroGachaEventInfo
    {
        public bool IsEvent;        // 이벤트 중인지 확인
        public UTCDateTime GMTEndTime;    // 확률업 끝나는 시각
    }

    public class NewHeroGachaEventInfo
    {
        public bool IsEvent;        // 이벤트 중인지 확인
        public UTCDateTime GMTEndTime;    // 확률업 끝나는 시각
    }

    public class HeroMaxLevelEventInfo
    {
        public bool IsEvent;        // 이벤트 중인지 확인
        public UTCDateTime GMTEndTime;    // 이벤트 끝나는 시각
    }

	public class ItemCollectEventInfo
	{
		public bool IsEvent;        // 이벤트 중인지 확인
		public UTCDateTime GMTEndTime;    // 이벤트 끝나는 시각
	}
}
