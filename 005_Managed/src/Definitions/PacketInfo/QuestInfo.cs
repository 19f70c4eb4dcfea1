/*
 * Quest clear request by int id, and the weekly mission state as an int list.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class QuestClearRequestInfo
    {
        public int QuestId;
    }

    public class NewWeeklyMissionStateInfo
    {
        public List<int> WeeklyMissionList;
    }
}
