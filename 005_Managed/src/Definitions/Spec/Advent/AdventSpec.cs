using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;

namespace Inn.Network.API.Definitions.Spec
{
    public class AdventSpec
    {
        public int UniqueID;                                // ID
        public string PreparatoryIcon;                      // 준비기 이미지
        public string PreparatoryIconName;                  // 준비기 이미지명
        public string PreparatoryNpcPrefab;                 // 준비기 NPC 프리팹
        /// <summary>
        /// Same type as AdventQuestSpec.QuestID; nothing here checks that the ID exists.
        /// </summary>
        public int PreparatoryQuestID;                      // 준비기 퀘스트ID
        /// <summary>
        /// PreparatoryTime and AdventTime are ints with no unit stated here.
        /// </summary>
        public int PreparatoryTime;                         // 준비기 개방 시간

        public string AdventIcon;                           // 본 진행 이미지
        public string AdventIconName;                       // 본 진행 이미지명
        public string AdventStanceIcon;                     // 본 진행 입간판 이미지
        public string AdventStanceIconName;                 // 본 진행 입간판 이미지명
        public string AdventMapImage;                       // 본 진행 맵 이미지
        public string AdventMapName;                        // 본 진행 맵 이름
        public int AdventTime;                              // 본 진행 기간
        /// <summary>
        /// Same name and type as AdventRewardSpec.RewardGroupID.
        /// </summary>
        public int RewardGroupID;                           // 리워드 조건ID
    }

}
