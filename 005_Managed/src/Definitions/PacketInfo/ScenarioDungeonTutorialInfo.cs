/*
 * Finish request for the scenario dungeon tutorial sends party member ids and dead flags as two
 * separate lists; the reply carries a new tutorial name.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class FinishScenarioDungeonTutorialRequestInfo
    {
        public string TutorialName;

        public List<long> PartyMemberIdList;
        public List<bool> IsDeadList;
    }

    public class ScenarioDungeonTutorialResultInfo
    {
        public string NewTutorialName;
    }
}
