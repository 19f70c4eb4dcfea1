/*
 * Current floor reinforcement status: the spec index, UTC begin and end times, target level id,
 * assigned hero ids, gold used and total seconds for the spec.
 */
using gartaVel.Engine.Time;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : FloorReinforceStatusInfo
    /// Direction : Server to Client
    /// Note : 전투지강화 현재 상황
    /// </summary>
    public class FloorReinforceStatusInfo
    {
        /// <summary>
        /// SpecIndex is a public field, while every other value sits behind a property over a
        /// private field; callers read and write both the same way.
        /// </summary>
        public int SpecIndex;
        private UTCDateTime beginTime;
        private UTCDateTime endTime;
        private long levelID;
        private List<long> heroIdList;
        private int usedGold;
        private int totalSecondsInSpec;

        public UTCDateTime BeginTime { get => beginTime; set => beginTime = value; }
        public UTCDateTime EndTime { get => endTime; set => endTime = value; }
        public long LevelID { get => levelID; set => levelID = value; }
        public List<long> HeroIdList { get => heroIdList; set => heroIdList = value; }
        public int UsedGold { get => usedGold; set => usedGold = value; }
        /// <summary>
        /// TotalSecondsInSpec is stored as sent and is not computed here from BeginTime and
        /// EndTime.
        /// </summary>
        public int TotalSecondsInSpec { get => totalSecondsInSpec; set => totalSecondsInSpec = value; }
    }
}
