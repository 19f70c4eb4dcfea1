using System.Collections.Generic;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using gartaVel.Engine.Time;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Data needed to run a dungeon stage again: party, formation, target stage, members, help item
    /// and the arena opponent for arena runs.
    /// </summary>
    public class RetryDungeonInfo
    {
        public long PartyID;
        public long FormID;
        public RetryDungeonType Type;
        public string TargetStageSpec; //던전스펙이 아니라 던전스테이지 스펙명
        public List<long> PartyMembers; //파티멤버를 리스트에 넣어주면 이게 이 던전에서 사용하는 실제용병리스트가 됨
        public int HelpItemUniqueIndex; //요상한 스켈레톤키
        public ArenaPlayerInfo ArenaBattlePlayer; //자세한 정보는 "기본원정대_HonorOfArena_이펙트_설계서_20170317_v0.5"를 참조 (서브파티가 대표파티)

        public PartyInfo MyPartyInfo; // 결과 전송 시 속한 파티 정보. AutolayFormation을 위함
        public int MyArenaScore;
        public long MyArenaRank;
    }
}
