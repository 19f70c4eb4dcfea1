/*
 * Adds quest item data to an acting request: a tutorial flag, a target item, five material id and
 * count pairs, and QuestItemIDs and QuestItemCounts lists, which start null.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class PubQuestItemRequestSpec : PubActingRequestSpec
    {
        public bool IsTutorial;

        public int TargetItemID;
        public int MaterialItemID1;
        public int MaterialItemCount1;
        public int MaterialItemID2;
        public int MaterialItemCount2;
        public int MaterialItemID3;
        public int MaterialItemCount3;
        public int MaterialItemID4;
        public int MaterialItemCount4;
        public int MaterialItemID5;
        public int MaterialItemCount5;
        public List<int> QuestItemIDs;
        public List<int> QuestItemCounts;
    }
}
