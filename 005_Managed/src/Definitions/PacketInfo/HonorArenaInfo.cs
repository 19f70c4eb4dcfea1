/*
 * Data types for the honor arena mode, covering season rewards, match start requests, opponent
 * candidates and their refreshes, ranker lists and parties, super grand slam rune state and the
 * winner mascot. A begin request bundles the main party, the sub-party hero IDs, the gem choice, a
 * help item index and the chosen opponent. Ranker list requests are keyed by a HeroGrade season
 * grade, and ranker party requests by a season index as well. None of these types has logic; each
 * property only reads or writes its private field.
 */
using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

namespace Inn.Network.API.Definitions.PacketInfo
{
    // 명예의 투기장 시즌 보상
    public class HonorArenaSeasonRewardInfo
    {
        // ID
        private string season_id;					
        public string SeasonID
        {
            get { return this.season_id; }
            set { this.season_id = value; }
        }

        // 랭킹
        private long rank;
        /// <summary>
        /// Read together with Total to place the user in the season standings: Rank 5 with Total
        /// 200 means fifth out of two hundred.
        /// </summary>
        public long Rank
        {
            get { return this.rank; }
            set { this.rank = value; }
        }

        // 전체 랭킹 수
        private long total;
        public long Total
        {
            get { return this.total; }
            set { this.total = value; }
        }

        // 보상으로 얻은 명예 포인트
        private int honor_point_reward;
        /// <summary>
        /// Honor points given for the season finish, where the basic arena's ArenaSeasonRewardInfo
        /// gives gems instead.
        /// </summary>
        public int HonorPointReward
        {
            get { return this.honor_point_reward; }
            set { this.honor_point_reward = value; }
        }
    }

    public class HonorArenaBeginRequestInfo
    {
        // 대표파티 정보 (파티 장착정보/종족시너지/팀시너지 =정보는이거만사용)
        private PartyInfo partyInfo;
        public PartyInfo PartyInfo
        {
            get { return this.partyInfo; }
            set { this.partyInfo = value; }
        }

        // 서브파티 정보 (던전이서브파티로도서버검증필요)
        private long[] dungeon_PartyInfo;
        public long[] DungeonPartyInfo
        {
            get { return this.dungeon_PartyInfo; }
            set { this.dungeon_PartyInfo = value; }
        }

        // 젬을 써서 우 불리한 경기를 요청했는지 (Provably Fair 적용 받음)
        private bool use_gem;
        public bool UseGem
        {
            get { return this.use_gem; }
            set { this.use_gem = value; }
        }

        private int helpItemUniqueIndex; // 스켈레톤 키
        public int HelpItemUniqueIndex
        {
            get { return this.helpItemUniqueIndex; }
            set { this.helpItemUniqueIndex = value; }
        }

        private ArenaPlayerInfo matchingTargetUser; // HonorArena 상대지정
        public ArenaPlayerInfo MatchingTargetUser
        {
            get { return this.matchingTargetUser; }
            set { this.matchingTargetUser = value; }
        }
    }

    public class HonorArenaMatchingCandidatesInfo
    {
        public ArenaPlayerInfo[] Candidates;
    }

    public class HonorArenaFreeRefreshMatchingCountCheckInfo
    {
        public int Count;
        public UTCDateTime NextRefreshTime;
    }

    /// <summary>
    /// Gem and free-refresh counts after a candidate refresh, along with the next refill time.
    /// </summary>
    public class HonorArenaRefreshMatchingResultInfo
    {
        public long ResultGem;
        public int ResultFreeRefreshCount;
        public UTCDateTime NextRefreshTime;
    }

    public class HonorArenaRankerListRequestInfo
    {
        public HeroGrade SeasonGrade; // 승급전 시즌 등급. 확장팩 포함 승급전에서 사용
    }
    
    public class HonorArenaRankerListInfo
    {
        public ArenaRankerShortProfile[] RankerList;
    }

    public class HonorArenaRankerPartyRequestInfo
    {
        public int seasonIndex; // 요청한 랭커 시즌 인덱스
        public HeroGrade SeasonGrade; // 승급전 시즌 등급. 확장팩 포함 승급전에서 사용
    }
    
    public class HonorArenaRankerPartyInfo
    {
        public AccountMascotInfo Mascot;
        public string UserName;
        public HeroInfo[] Party;
    }

    public class HonorArenaSuperGrandSlamRankerParyInfo
    {
        /// <summary>
        /// One hero party for each HeroGrade season grade; the dictionary may be empty or lack a
        /// grade, so read it with TryGetValue.
        /// </summary>
        public System.Collections.Generic.Dictionary<HeroGrade, HeroInfo[]> PartyRecords; //superGrandSlamRank과 관련됨
    }

    /// <summary>
    /// The same rune data that AccountInfo keeps in its HonorArenaSuperGrandSlam fields, grouped
    /// into one packet.
    /// </summary>
    public class HonorArenaSuperGrandSlamRuneInfo
    {
        public string NamePrefix;
        public int RuneUniqueIndex;
        public int AchievedSeasonIndex; // 달성한 시즌 인덱스
        public UTCDateTime SaleEndTime;
        public bool HasNewRune;
    }

    public class HonorArenaWinnerMascotInfo
    {
        public string CharacterUniqueName;
        public string UserName;
        public int SeasonIndex;
    }
}
