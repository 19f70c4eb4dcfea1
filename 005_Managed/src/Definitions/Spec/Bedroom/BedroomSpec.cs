namespace Inn.Network.API.Definitions.Spec
{
    public class BedroomSpec
    {
        public int BedroomLevel;            // 베드룸 레벨
        public int PassiveID;				// 패시브ID
        /// <summary>
        /// Both times are in seconds, unlike the minute-based exploration time.
        /// </summary>
        public int RunningTimeSec;			// 소요시간
        public int RequireGold;				// 소비 골드
        public int MaintainTimeSec;			// 유지 시간
    }
}
