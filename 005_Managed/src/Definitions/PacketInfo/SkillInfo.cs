using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Packet : ActiveSkill
    /// Direction : Server to Client
    /// </summary>
    public class ActiveSkill
    {
        public string Name;
    }
    /// <summary>
    /// Packet : PassiveSkill
    /// Direction : Server to Client
    /// </summary>
    public class PassiveSkill
    {
        public int Id;
    }
    /// <summary>
    /// Packet : SkillInfo
    /// Direction : Server to Client
    /// Note : 스킬 정보
    /// </summary>
    public class SkillInfo
    {
        /// <summary>
        /// Skills are sent as names and IDs only, matching ActiveSkill.Name and PassiveSkill.Id.
        /// </summary>
        public int SkillLevel;
        public List<string> ActiveSkillNames;
        public List<int> PassiveSkillIDs;
    }
}
