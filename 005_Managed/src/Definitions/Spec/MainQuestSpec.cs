/*
 * Extends PubRequestSpec with main quest data: a quest item request id, a drop set type and hero,
 * five NPC description type and value pairs, and the content the quest opens, with its condition,
 * icon and text. QuestItemRequestSpec has no initializer, so it is null until assigned.
 */
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.Spec
{
    public class MainQuestSpec : PubRequestSpec
    {
        public int                          RequestTypeQuestItem;
        public MainQuestDropsetType         DropSetType;
        public string                       DropHero;
        public MainQuestDescType            NpcDescType1;
        public string                       NpcDescTypeValue1;
        public MainQuestDescType            NpcDescType2;
        public string                       NpcDescTypeValue2;
        public MainQuestDescType            NpcDescType3;
        public string                       NpcDescTypeValue3;
        public MainQuestDescType            NpcDescType4;
        public string                       NpcDescTypeValue4;
        public MainQuestDescType            NpcDescType5;
        public string                       NpcDescTypeValue5;
        public MainQuestOpenContentType     OpenContentType;
        public MainQuestOpenCondition       TypeOpenCondition;
        public string                       OpenContentValue;
        public string                       OpenContentIcon;
        public string                       OpenContentText;
        /// <summary>
        /// PubQuestItemRequestSpec derives from PubActingRequestSpec, so this object also carries
        /// the acting request fields.
        /// </summary>
        public PubQuestItemRequestSpec      QuestItemRequestSpec;
    }
}
