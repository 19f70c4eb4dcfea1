/*
 * Scenario dungeon payloads cover entry, return and rebirth. The enter request carries stage,
 * party, tutorial flag and help item index, and the permit returns party id and AP used. Return
 * sends party id and members, and its permit totals hero exp, account exp, gold and reward items.
 * Rebirth names a party and the gems used.
 */
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    public class ScenarioDungeonEnterInfo
    {
        public string TargetStageSpec;
        public List<long> PartyMembers;

        public bool IsInTutorial;
        
        /// <summary>
        /// 어떤 아이템으로 들어왔는가.
        /// 새롭게 Hp,Ap 회복아이템이 출시되서 추가함.
        /// </summary>
        public int HelpItemUniqueIndex;
    }

    public class ScenarioDungeonEnterPermitInfo
    {
        public long PartyID;
        public int UsedAP;
    }

    public class ScenarioDungeonReturnInfo
    {
        public long PartyID;
        public List<long> PartyMembers;
    }

    public class ScenarioDungeonReturnPermitInfo
    {
        public long PartyID;
        public List<long> PartyMembers;
        public int TotalHeroExp;
        public int TotalAccountExp;
        public int TotalGold;
        public List<ItemInfo> RewardItems;
    }

    public class ScenarioDungeonRebirthInfo
    {
        public long PartyID;
        public int UseGem;
    }
}
