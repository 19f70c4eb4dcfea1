/*
 * Holds one pub request: its place in a quest group and line, its type, the ids of its collecting,
 * acting and playing sub-requests, appearance rules, timing, text and icon ids, required gold,
 * default rewards and five drop item pairs. The three sub-request objects and the two drop lists
 * have no initializer, so they stay null until something assigns them. MainQuestSpec extends this
 * class.
 */
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.Spec
{
    public class PubRequestSpec
    {
        public int                          Id;
        public int                          QuestGroup;
        public int                          QuestGroupLine;
        public string                       UiNameID;
        /// <summary>
        /// RequestType sits beside three separate sub-request ids; nothing in this class ties the
        /// type to which id or spec is filled.
        /// </summary>
        public PubRequestType               RequestType;
        public int                          RequestTypeCollecting;
        public int                          RequestTypeActing;
        public int                          RequestTypePlaying;
        public PubRequestAppearType         AppearType;
        /// <summary>
        /// RequestLevel and DisappearLevel are strings, not ints.
        /// </summary>
        public string                       RequestLevel;
        public string                       DisappearLevel;
        public int                          RequestFrequency;
        public int                          RunningTime;
        public string                       RequestDescriptionID;
        public string                       RequestClientDescriptID;
        public string                       PubRequestCondition;
        public string                       RequestClientIcon;
        public int                          RequireGold;
        public int                          DefaultRewardGold;
        public int                          DefaultRewardGem;
        public int                          DefaultRewardStamina;
        public int                          DefaultRewardHonorPoint;
        public int                          QuestGroupLineMax;
        /// <summary>
        /// The five numbered drop pairs sit beside the DropItemIDs and DropItemCounts lists;
        /// nothing here keeps them in step.
        /// </summary>
        public int                          DropItemID1;
        public int                          DropItemCount1;
        public int                          DropItemID2;
        public int                          DropItemCount2;
        public int                          DropItemID3;
        public int                          DropItemCount3;
        public int                          DropItemID4;
        public int                          DropItemCount4;
        public int                          DropItemID5;
        public int                          DropItemCount5;
        public List<int>                    DropItemIDs;
        public List<int>                    DropItemCounts;
        public PubCollectingRequestSpec     CollectingSpec;
        public PubActingRequestSpec         ActingSpec;
        public PubPlayingRequestSpec        PlayingSpec;
    }
}
