using gartaVel.Engine.Time;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Collections.Generic;

namespace Inn.Network.API.Definitions.PacketInfo
{
    /// <summary>
    /// Every field is a class reference and stays null until set, so check each event before
    /// reading IsEvent.
    /// </summary>
    public class EventInfo             // 이벤트 정보
    {
        public PacketInfo.GuerrillaGoldx2EventInfo GuerrillaGoldx2EventInfo;
        public PacketInfo.GuerrillaExpx2EventInfo GuerrillaExpx2EventInfo;

        public PacketInfo.HonorHeroGachaEventInfo HonorHeroGachaEventInfo;
        public PacketInfo.NewHeroGachaEventInfo NewHeroGachaEventInfo;

        public PacketInfo.HeroMaxLevelEventInfo HeroMaxLevelEventInfo;
		public PacketInfo.ItemCollectEventInfo ItemCollectEventInfo;
    }

    /// <summary>
    /// Full account snapshot. Collection fields start null unless assigned, so check before
    /// iterating; only fields with initializers start with a set value.
    /// </summary>
    public class AccountInfo     // 계정 정보
    {
        /// <summary>
        /// accountId is a string key and userId a numeric account number; they are separate
        /// identifiers and not interchangeable.
        /// </summary>
        public string accountId;        		// 어떤 방식으로 사용자를 구분하는가?
        public long userId;     				// 계정 ID(계정의 고유 넘버)
        public string name;             		// 계정명
        public string language;         		// 언어 구분자.
        public int level;       				// 레벨
        public long exp;      					// 경험치.
        public int confirmedLevel;		 		// 계산되어진 누적 레벨  
        public long mileage; 					// 보너스 포인트. 일종의 마일리지           		
        public long gold;      					// 골드
        public long cash;       				// 캐쉬
        public long adventpoint;
        public int invensizeequip;       		// 인벤토리 사이즈(장비)
        public int invensizematerial;       	// 인벤토리 사이즈(아이템)
		public int invenSizeHero;
        public int maxpartysize;        		// 파티 사이즈(최대 파티 수)
        public string sortingmethodhero; // 영웅 정렬 방식
        public int stamina;     // 현재 스테미나
        public UTCDateTime stamina_next_supply_time;	// 다음번에 체력 스태미나가 추가될 시간.
        public long friendshippoint;       // 친밀도
        public string sortingmethoditem;        // 아이템 인벤토리 정렬 방식
		public int ActingpowerDecreaseTimePassive;
		public int ActingpowerIncreaseValuePassive;
		public int remainAdsRebirthCount;	// 이번달에 부활광고 남은 횟수.
        public int remainAdsCount;  //광고 시청 (공격력 증가) 남은 회수
        public UTCDateTime adsResetTime; //광고 남은 회수 초기화 시간

        public Dictionary<string, HeroInfo> HeroInventory;     // 보유하고 있는 영웅들!
        public Dictionary<string, LevelInfo> LevelInventory;     // 영웅, 장비 아이템의 레벨정보 <플레이의 성장 속도에 대비 차별화.. (계정 정보 보안의 편의성)>
        public Dictionary<long, FloorReinforceStatusInfo> FloorReinforceStatus;     // 층별 성장에 대한 정보.
        public Dictionary<string, ItemInfo> EquipItemInventory;      // 장비 인벤토리                // 애니메이션 속성이 포함된 정보는 제외다..
        public Dictionary<string, ItemInfo> MiscItemInventory;        //기타 아이템 인벤토리                  // 애니메이션 속성이 포함된 정보는 제외다..
        public List<int> UnlockedExplorationRegions;			// ♥ 잠금 해제된 원정-지 인덱스
        public List<string> UnlockedScenarioDungeonStageNames;     // ♥ 잠금 해제된 스토리 던전-스테이지 이름
        public string UnlockedMaxScenarioDungeonStageName;      // 현재 잠금 해제된 스토리 던전-스테이지 이름 후보.
        public List<string> ClearedScenarioDungeonStageNames;     //♥ 클리어된 스토리 던전-스테이지 리스트 <던전 스펙 코드 이름

        public List<string> ClearedAdventDungeonStageNames;   //♥ 클리어된 기간성 던전 <던전 스펙 코드 이름>

        /// <summary>
        /// Server.Definitions.PacketInfo is resolved relative to the enclosing namespaces, so a
        /// nearer type named Server would change what binds here.
        /// </summary>
        public Dictionary<int, Server.Definitions.PacketInfo.FreePurchaseHistoryInfo> FreePurchaseHistory;     //즉구아템 이용 이력 <IStoreItemSpec_Key, 마지막 이용 시각)
		public Dictionary<string, ModifyWorkInfo> ItemOptionModifyWork;   // 옵션재설정 진행 정보

		public Dictionary<string, ConsignmentSaleInfo> ConsignmentSaleInfo;      //♥ 중개거래 그룹 인덱스
		public Dictionary<int, HeroTrainingInfo> TrainingRoomInfo;       //훈련소 정보 (경험치×200 HeroTrainingInfo)

		public List<ExplorationInfo> PartiesInExploration;       // 진행 중인 원정 정보

		public Dictionary<int, UsingBedInfo> BedInfo;               //침상 배치 정보( 인덱스, HeroID)
		/// <summary>
		/// Nothing in this class limits the count; the cap of three has to be kept by whoever fills
		/// it.
		/// </summary>
		public Dictionary<long, BedroomBuffInfo> BedroomBuffs;			//♥ 보유중인 침실 버프 목록(최대 3개)

		/// <summary>
		/// With these defaults a new object reads as no tutorial in progress, and every flag starts
		/// false.
		/// </summary>
		public string CurrentTutorialName = null;         //♥ 진행 중인 튜토리얼 이름
		public List<string> ClearedTutorialNames;           //♥ 클리어한 튜토리얼들의 이름
		public bool IsExplorationTutoCleared = false;       //♥원정지 튜토리얼 완료여부.
        public bool IsHonorShopTutoCleared = false;       //♥화폐배분 튜토리얼 완료여부 
		public bool IsShopTutoCleared = false;            //♥허니텐트 튜토리얼 완료여부
		public bool ShowSynopsisFlag = false;

		public long QuestScore = 0;                    //퀘스트 점수
        public Dictionary <string,int> MissionStates;      //진행 중인 미션
		public List<int> AchievementClearList;                  //달성 완료한 업적 리스트 <업적 스펙의 index>

        public Dictionary<string, int> DailyMissionStates;
        public List<int> DailyMissionClearList;     //♥ 완료한 일일 미션 목록.

        public Dictionary<string, int> WeeklyMissionStates;  //진행중인 주간 퀘스트
        public List<int> WeeklyMissionList;             //<Ongoing/Complete_Months (3), Attend (1), ILoveYou (4), Weekly (5), Date (6)_OrderID>
        public List<int> WeeklyMissionClearList;             //♥ 완료한 주간 미션 리스트

        public Dictionary<string, UTCDateTime> MaintenanceExpenses;			//유지비용

        public int WeeklyDungeonCleraedCount = 0;							// 금일 클리어한 주간 던전 개수
		public UTCDateTime WeeklyDungeonCleraedTime;						// (이제 안쓰는데 기존 db 에러나서 남겨둠) 주간 던전 날짜를 넘겼는지 확인
		public bool WeeklyDungeonListRefreshed;								// 주간 던전 수동 리프레시 사용여부

        public Dictionary<string, GuerrillaDungeonOpenInfo> GuerrillaDungeonOpenInfo;   //♥ 게릴라 던전 오픈 정보
        public MercenaryBrokerInfo MercenaryBroker;
        public List<string> CollectedHeroSet;                    //♥ 도감 완료 수집 완료 세트 리스트

        public List<string> MaxLevelHeroSet;			// 만렙 세트 리스트
        public Dictionary<long, AccountMascotInfo> AccountMascotUnlockState;		// 마스코트 잠김/잠금해제 상태
        public AccountMascotInfo AccountMascot;                  //♥ 도장에 조각상으로 등장하는 캐릭터의ID, 드레스는 얼굴특징과 같은 위치
        public long RecentlyUsedFormationID;                //♥ 최근에 사용한 대형의 인덱스
		public long RecentlyUsedFormationIDOnBasicArena;		// 기본 투기장에서 최근에 사용한 대형인덱스
		public long RecentlyUsedFormationIDOnHonorArena;		// 명예투기장에서 최근에 사용한 대형인덱스		
		public Dictionary<long, PartyInfo> PartyInfo;       // ♥ 원정을 제외한 파티 정보 <파티 인덱스 또는 파티식별번호? 특정 정보에 대한 구분 기호, 파티 정보>
        public List<int> FormationInventory;       //♥ 가지고 있는 파티 대형 리스트 <플레이어가 보유한 리스트, 가챠에 대한 결과..>

        public Dictionary<long, RestaurantProductionInfo> RestaurantProductionInfo;      //레스토랑 제작 정보
        public Dictionary<long, ModifyWorkInfo> BlacksmithWorkInfo;      //대장간 제작 정보
        public Dictionary<long, AlchemyProductionInfo> AlchemyProductionInfo;       //연금술 제작 정보

        public PubRequestInfo PubRequestInfo;               //선술집 영입 정보
		public bool PubRequestRefreshed;					//선술집 선전 플래그

        public Dictionary<int, Server.Definitions.PacketInfo.DailyReceiptProductServiceInfo> DailyReceiptProductServices;        ///상품 구매 유지 기간 결산 정보 (상품 스펙ID, 정보)

        public AdventQuestInfo AdventQuestInfo;     //기간성 관련 퀘스트 정보

        public MainQuestInfo MainQuestInfo;       //메인 도전 퀘스트 정보

        public Dictionary<BoostWorkType, List<UTCDateTime>> BoostTimeController;

		/// <summary>
		/// One stage name per int key; the two fields below each hold a single name and start null.
		/// </summary>
		public Dictionary<int, string> RecentlyEnteredScenarioDungeon;        //h 최근에 진행하였던 지역(단계)별 던전의 이름 리스트, 
        public string RecentlyEnteredWeeklyDungeon = null;        //h 최근에 진행하였던 주간전설 던전의 이름 리스트, 
        public string RecentlyEnteredGuerrillaDungeon = null;     //h 최근에 진행하였던 HonorPoint 던전(명예 던전) 캐릭터별 던전명 리스트 

        public HonorShopInfo HonorShopInfo;     //명예 상점 정보

		public Dictionary<int, UTCDateTime> PackageProductPurchaseTime;

		public EventInfo EventInfo;

		public int HeroMaxLevelCount;			// n개 만렙돌파 영웅이 몇개째 인지 저장
		public int HeroMaxLevelCountLastReward;			// 마지막 n개 만렙돌파 보상에서 몇개며찌 보상을 받았는지 저장

		public Dictionary<int, bool> IsGemPackagePurchased;			// 허니젬 조달 패키지 구매 여부

		public List<int> CollectEventReceivedRewards;		// 수집 이벤트 보상 수령 완료 여부 리스트

		#region Honor Arena
		/////////// Honor Arena ///////////
		public UTCDateTime HonorArenaNextFreeMatchingListRefreshCountRefillTime;
        /// <summary>
        /// Goes with the refill time on the line above; HonorArenaFreeRefreshMatchingCountCheckInfo
        /// carries the same pair.
        /// </summary>
        public int HonorArenaFreeMatchingListRefreshCount;
        /// <summary>
        /// These SuperGrandSlam fields match HonorArenaSuperGrandSlamRuneInfo field for field and
        /// should change together.
        /// </summary>
        public int HonorArenaSuperGrandSlamSeasonIndex;			//SuperGrandSlam 룬과 관련된 시즌인덱스
        public int HonorArenaSuperGrandSlamRuneUniqueIndex; //SGSlam 달성 보상 룬 서버에서 생성한 룬의 고유 인덱스
        public UTCDateTime HonorArenaSuperGrandSlamRuneSaleEndTime;
        public bool HasNewHonorArenaSuperGrandSlamRune;
        public string HonorArenaSuperGrandSlamRunePrefix;

        // 명예의 투기장 우승자 마스코트
        public string HonorArenaWinnerMascotCharacterUniqueName;   // 우승자 캐릭터의 고유 이름
        /// <summary>
        /// Matches HonorArenaWinnerMascotInfo.SeasonIndex; the three winner fields go together.
        /// </summary>
        public int HonorArenaSeasonIndoexOfMascotCharacter;        // 우승자 캐릭터의 승급전 시즌 인덱스
        public string HonorArenaWinnerName;                        // 우승자 닉네임

        // 중단한 원정대 기록 체크
        public bool HasUnfinishedDungeonRecord = false;
        #endregion
    }

	/// <summary>
	/// Picks a mascot by set and grade. A new instance has SetID 0 and Grade equal to the HeroGrade
	/// zero value.
	/// </summary>
	public class AccountMascotInfo
    {
        private int mSetID;

        public int SetID
        {
            get { return mSetID; }
            set { mSetID = value; }
        }

        private HeroGrade mGrade;

        public HeroGrade Grade
        {
            get { return mGrade; }
            set { mGrade = value; }
        }
    }

    /// <summary>
    /// ClearedQuests and CurrentQuest start null until assigned.
    /// </summary>
    public class AdventQuestInfo
    {
        public int GroupID;     //미션 그룹 인덱스 <운초기화 기준>

        public List<int> ClearedQuests;     //클리어된 퀘스트 리스트 <제네릭인덱스, 끝남, 랭크보상인덱스>
        public CurrentAdventQuestInfo CurrentQuest;
    }

    public class CurrentAdventQuestInfo
    {
        public AdventQuestType QuestType;
        /// <summary>
        /// Zero-based, so the first quest is 0 and the third is 2.
        /// </summary>
        public int CurrentQuestIndex;       //(#, none) 현재 퀘스트 인덱스 <0기준 index>
        public int CurrentProgress;     //(#, none) 현재 진행 정도
    }

	/* 다른 요청들과 동일한 동작을 수행할 것
	 * 단, Result 또는 전송한 후 명시적으로 처리완료해줘야할 대상이 있음. 후면의 형태를 따를 것 : 이를 수행해주지 않으면 DB 조작이 시작되지 않거나 시작 후 DB Transaction 이 완료되지 않는 문제 발생
	 * - 보상 달성: Result 전송 후 버튼 이벤트 표시
	 * - 골드 구매/패키지 구매: 이벤트 처리 리턴 후 (창 닫기 등 시) PurchaseConfirmRequest(bool:true=결제완료,false=취소) 패킷 전송 : AdventQuest.PRODUCT_CONTENT_GET_GOLD_CHARGE_ITEM, AdventQuest.PRODUCT_CONTENT_GET_GOLD_PACKAGE_ITEM
	 * - 인벤 확장: Result 를 소모용품(인벤확장제) 사용 완료 이벤트 버튼에서 처리
	 */
    public class StartAdventQuestInfo
    {
        public int QuestID;
    }
    public class CompleteAdventQuestInfo
    {
        public int QuestID;
    }
    /// <summary>
    /// Rewards is a list, so coins, tickets and new items can all be shown in one result.
    /// </summary>
    public class CompleteAdventQuestResultInfo  //각종 보상들(코인/티켓 등) 또는 모든 Reward / NewItem 을 일괄 표시할 수 있도록 확장 (20161230)
    {
        public List<ItemInfo> Rewards;
    }

    public class AdvertiseRewardInfo
    {
        public CostType ReceivedType;
        public int ReceivedAmount;

        public ItemInfo NewItem; //아이템 획득으로 인해 새로 장착한 아이템,  없을 경우 null

        public int Stamina; //현재 남은 스테미너
        public UTCDateTime NextStaminaUpdateTime; //새로고침 시점 확인용 
    }
    
    /// <summary>
    /// Time left is FinishTime minus now; e.g. a finish at 10:30 checked at 10:10 leaves 20
    /// minutes.
    /// </summary>
    public class AlchemyProductionInfo
    {
        public long InstanceID;
        public int SpecIndex;											// 제작하려는 포션 인덱스
        public List<long> WorkersID;									// 필요로 하는 팀원 (길이 0: 불필요)

        public UTCDateTime StartTime;                                   // 제작 시작 시점
        public UTCDateTime FinishTime;                                  // 제작 완료 시점
    }
    public class StartAlchemyProductionRequestInfo
    {
        public List<long> WorkersID;					// 팀원들 정보(길이 0: 불필요)
        public int SpecIndex;							// 포션 제작 스펙 ID
    }
    /// <summary>
    /// WorkInstanceID refers to an AlchemyProductionInfo.InstanceID.
    /// </summary>
    public class CompleteAlchemyProductionRequestInfo
    {
        public long WorkInstanceID;     // 완료하려는 팀원의 제작 인스턴스 식별자
    }
    /// <summary>
    /// WorkInstanceID refers to an AlchemyProductionInfo.InstanceID.
    /// </summary>
    public class BoostAlchemyProductionRequestInfo
    {
        public long WorkInstanceID;     // 촉진하려는 팀원의 제작 인스턴스 식별자
    }
    /// <summary>
    /// UseGem here is an int amount, not the bool flag used by the arena begin requests.
    /// </summary>
    public class AlchemyProductInfo
    {
        public List<long> WorkersID;
        public ItemInfo ResultProduct;
        public int UseGem;
    }

    // 명예의 투기장 전투 시작 요청
    public class ArenaBeginRequestInfo
    {
        // 대표파티 정보 (파티 장착정보/종족시너지/팀시너지 =정보는이거만사용)
        private PartyInfo partyInfo;
        /// <summary>
        /// Same fields as HonorArenaBeginRequestInfo without the chosen opponent; keep the two in
        /// step.
        /// </summary>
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
    }

    /// <summary>
    /// Range of ranks to fetch; nothing here checks that Start is not above End.
    /// </summary>
    public class ArenaLeaderboardSelectRequestInfo
    {
        private long start;
        public long Start
        {
            get { return this.start; }
            set { this.start = value; }
        }

        private long end;
        public long End
        {
            get { return this.end; }
            set { this.end = value; }
        }
    }

    public class ArenaPlayerInfo
    {
        // 계정 UserID
        private long userID;
        public long UserID
        {
            get { return this.userID; }
            set { this.userID = value; }
        }

        // 점수
        private int score;
        public int Score
        {
            get { return this.score; }
            set { this.score = value; }
        }

        // 랭킹
        private long rank;
        public long Rank
        {
            get { return this.rank; }
            set { this.rank = value; }
        }

        // 대표 마스코트
        private AccountMascotInfo mascot;
        public AccountMascotInfo Mascot
        {
            get { return this.mascot; }
            set { this.mascot = value; }
        }

        // 팀 파티
        private HeroInfo[] party;
        public HeroInfo[] Party
        {
            get { return this.party; }
            set { this.party = value; }
        }

        // 가상 상대인지 확인
        private bool is_dummy;
        public bool IsDummy
        {
            get { return this.is_dummy; }
            set { this.is_dummy = value; }
        }

        // 계정이름
        private string userName;        
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }


		// 풀 파티 정보
		private PartyInfo partyInfo;   //DaedalusServer 의 ArenaPlayerInfo 는 대표파티만 HeroInfo[] Party 으로 가지고있었음
		/// <summary>
		/// Party holds only the representative heroes; read this field when the whole party is
		/// needed.
		/// </summary>
		public PartyInfo PartyInfo {
			get { return this.partyInfo; }
			set { this.partyInfo = value; }
		}

	}

    /// <summary>
    /// Same shape as HonorArenaSeasonRewardInfo, but the reward is gems instead of honor points.
    /// </summary>
    public class ArenaSeasonRewardInfo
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

        // 보상으로 얻은 젬
        private int gem_reward;        
        public int GemReward
        {
            get { return this.gem_reward; }
            set { this.gem_reward = value; }
        }
    }

    public class ArenaStatusInfo
    {
        // 점수
        private int score;
        public int Score
        {
            get { return this.score; }
            set { this.score = value; }
        }

        // 랭킹
        private long rank;
        /// <summary>
        /// Read against TotalRank; e.g. Rank 25 of TotalRank 500 is the top 5%.
        /// </summary>
        public long Rank
        {
            get { return this.rank; }
            set { this.rank = value; }
        }

        // 전체 랭킹 수
        private long total_rank;
        public long TotalRank
        {
            get { return this.total_rank; }
            set { this.total_rank = value; }
        }
        
        // 티켓
        private int ticket;
        public int Ticket
        {
            get { return this.ticket; }
            set { this.ticket = value; }
        }
        
        // 다음 티켓 충전 시간        
        private UTCDateTime next_ticket_supply_time;
        public UTCDateTime NextTicketSupplyTime
        {
            get { return this.next_ticket_supply_time; }
            set { this.next_ticket_supply_time = value; }
        }
        
        private int winning_streak;
        public int WinningStreak
        {
            get { return this.winning_streak; }
            set { this.winning_streak = value; }
        }
        
        private string season_id;
        public string SeasonID
        {
            get { return this.season_id; }
            set { this.season_id = value; }
        }
        
        // 마지막으로 시즌보상 받은 시점 점수
        private int last_receive_reward_score;
        public int LastReceiveRewardScore
        {
            get { return this.last_receive_reward_score; }
            set { this.last_receive_reward_score = value; }
        }
        
        // 경기 결과 계산 완료 여부 (UI 출력 줄 80% 이상임으로 구분 필요)
        private bool is_calculated;
        public bool IsCalculated
        {
            get { return this.is_calculated; }
            set { this.is_calculated = value; }
        }
        
        // 일주일마다 시간이 계산된다. 정보를 기준으로 점수기록 체크        
        private UTCDateTime time_stamp;
        public UTCDateTime TimeStamp
        {
            get { return this.time_stamp; }
            set { this.time_stamp = value; }
        }

        // 명예의투기장 캐릭터(PvP)에서 미완료 경기 기록
        private ArenaPlayerInfo in_battle_player;
        public ArenaPlayerInfo CurrentInBattlePlayer
        {
            get { return this.in_battle_player; }
            set { this.in_battle_player = value; }
        }

        private int honor_arena_season_index;
        public int HonorArenaSeasonIndex
        {
            get { return this.honor_arena_season_index; }
            set { this.honor_arena_season_index = value; }
        }
    }

	/// <summary>
	/// RewardList starts null; each entry pairs a check date with whether its reward was taken.
	/// </summary>
	public class AttendInfo
	{
		// 갱신하지도 않은 정보를 핸드폰에서 갯신.

		private List<AttendRewardInfo> reward_list;
        public List<AttendRewardInfo> RewardList
		{
			get { return this.reward_list; }
			set { this.reward_list = value; }
		}

		private UTCDateTime last_checkdate;
		public UTCDateTime LastCheckDate
		{
			get { return this.last_checkdate; }
			set { this.last_checkdate = value; }
		}
        
        // (11월 0시 보상 = 패치 이후 11월 부터 실행한 경우(새로운 보상)에만 주기 위해 정보 사용)
        private UTCDateTime next_checkTime;
        public UTCDateTime NextCheckTime
        {
            get { return this.next_checkTime; }
            set { this.next_checkTime = value; }
        }

        // 09월 출석 체크 리셋 여부
        private bool mSeptemberAttendCheckRenew;
        public bool SeptemberAttendCheckRenew
        {
            get { return this.mSeptemberAttendCheckRenew; }
            set { this.mSeptemberAttendCheckRenew = value; }
        }
	}
    public class AttendRewardInfo
    {
        // 출석 일자
        private UTCDateTime checkdate;
        public UTCDateTime CheckDate
        {
            get { return this.checkdate; }
            set { this.checkdate = value; }
        }

        // 항목이 받았는지 체크
        private bool isReceived;
        public bool IsReceived
        {
            get { return this.isReceived; }
            set { this.isReceived = value; }
        }
    }    
}
