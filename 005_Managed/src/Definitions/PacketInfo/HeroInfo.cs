/*
 * Serialized hero state holds level, exp, ids, reinforce data, pin, hire flags, equipment, skill
 * and craft points, and a request marks a hire notification seen by hero id.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class HeroInfo
    {
        /// <summary> 영웅 종류 </summary>
        public string UniqueName;
        public int CurrentLevel;
        /// <summary> 영웅 경험치. 현재 레벨 ~ 만렙까지 </summary>
        public long CurrentExp;

        public long InstanceID = 0;

        public long OwnerPartyID = 0;
        public int ReinfoceLevel;
        public int ReinfocePoint;

        /// <summary>
        /// Timestamps here travel as strings, unlike the UTCDateTime fields used by other payloads.
        /// </summary>
        public string LastDungeonTimeString;
        /// <summary> 흑백 핀 종류 </summary>
        public int PinIndex;
        public string HiredTimeStampString;
        public bool IsHiredNotiSeen;

        /// <summary>
        /// The point fields start at -1 and the id fields at 0, so a reader gets these values
        /// whenever the sender leaves them unassigned.
        /// </summary>
        public int ExplorationPoint = -1;

        public List<ItemInfo> EquipmentsPacked;
        public SkillInfo HeroSkill;

        public int BlacksmithPoint = -1;
        public int CookPoint = -1;
        public int AlchemyPoint = -1;
        public int BuildPoint = -1;
    }

    public class HireNotiCheckInfo
    {
        public long HeroID;
    }
}
