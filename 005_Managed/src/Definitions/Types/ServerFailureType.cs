/*
 * Lists the failure codes as one int-backed enum, in which only Default has an explicit number.
 * Every later member without an initializer takes the previous value plus one. The #region blocks
 * only group members visually, and the count runs straight through them. Adding, removing or
 * reordering a member above the final block therefore changes the number of every member after it.
 * The final block adds no new numbers: each entry there is a second name bound to a member
 * declared earlier.
 */
namespace Inn.Network.API.Definitions.Types
{	public enum ServerFailureType
	{
		/// <summary>
		/// Default is pinned to 0, so default(ServerFailureType) and any field never assigned read
		/// as Default. Unknown follows as 1.
		/// </summary>
		Default = 0,	Unknown,
		
		/// <summary>
		/// Traced numbering from here: ServerStatus_NotProcessible is 2 and
		/// ServerStatus_NotModifiable is 3. Basement_CannotStart through Basement_CannotAddReward
		/// then run 4 to 10, and MainQuestNotStarted is 11.
		/// </summary>
		ServerStatus_NotProcessible,
		ServerStatus_NotModifiable,

		Basement_CannotStart,
		Basement_CannotFinish,
		Basement_NotEnoughKey,
		Basement_NoInfo,
		Basement_IsInFever,
		Basement_NotFinished,
		Basement_CannotAddReward,

		MainQuestNotStarted,
		MainQuestNotCleared,
		ScenarioDungeonStageNotCleared,

		WrongMainQuestDataReceived,

		NoProductionInfo,
		NoRecipe,
		NoRecipeID,
		NoMaterial,
		NoMoney,
		ProductionNotFinished,

		NotEnoughItemCount,

		NoFragmentSpec,
		NoFragmentItem,
		NotEnoughFragmentCount,

		NotEnoughMileage,

		NoLevel,
		InvalidLevel,

		InvalidItemId,
		NoSpec,

		ExhaustedHero,
		NoHotkeyFunction,

		DuplicatedLevelType,

		#region InnCustomize
		/// <summary>
		/// The region has no effect on values, so InnCustomize_NoSpec is simply DuplicatedLevelType
		/// plus one.
		/// </summary>
		InnCustomize_NoSpec,
		InnCustomize_InvalidEnhanceLevel,
		InnCustomize_NoLevel,
		InnCustomize_NotEnhancing,
		InnCustomize_NotEnoughCompleteCost,
		InnCustomize_NotEnoughSlot,
		InnCustomize_CannotMove,
		InnCustomize_TooFewToDemolish,
		InnCustomize_NowUsingFloor,
		InnCustomize_NotEnoughMaterial,
		InnCustomize_InvalidBuildRequest,
		#endregion
		
		#region Tutorial
		Tutorial_Cleared,
		Tutorial_WrongHeroName,
		#endregion
		
		Dungeon_NoParty,
		Dungeon_WrongParty,
		Dungeon_BusyHero,

		InvalidDungeonType,

		#region ScenarioDungeon
		ScenarioDungeon_NotOpenedDungeon,
		ScenarioDungeon_InvalidMaxLimitStageName,
		ScenarioDungeon_ChapterClear_InvalidStage,
		ScenarioDungeon_ChapterClear_InvalidReward,
		#endregion

		#region WeeklyDungeon
		WeeklyDungeon_InvalidDay,
		WeeklyDungeon_ReachedMaxEntranceCount,
		#endregion
		
		#region GuerrillaDungeon
		GuerrillaDungeon_OpenedDungeon,
		GuerrillaDungeon_NotOpenedDungeon,
		#endregion
		#region AdventDungeon
		AdventDungeon_NotOpenedDungeon,
		#endregion
		
		#region Gacha
		Gacha_InvalidCost,
		Gacha_NoUnhiredHero,
		Gacha_NoHiredHero,
		Gacha_NoTargetHero,
		#endregion

		
		#region Hero
		Hero_AlreadyMaxAdvanceLevel,
		Hero_BusyTrainingRoom,
		Hero_InTraining,
		Hero_NotInTraining,
		Hero_NotMaxLevel,
		Hero_NotMaxAdvanceLevel,
		Hero_AlreayMaxGrade,
		Hero_NoSuchEvolutionLevel,
		Hero_InvalidMaterialItem,
		#endregion
		
		#region Store
		Store_NotUsable,
		Store_AlreadyBusy,
		Store_AlreadySelling,
		Store_OverMaxProductCount,
		Store_NotOpen,
		Store_NotForSale,
		Store_InvalidHeroId,
		/// <summary>
		/// Store_NotEnoughGold is its own value, separate from the plain NotEnoughGold in the
		/// payment group, so a check against one does not match the other.
		/// </summary>
		Store_NotEnoughGold,
		Store_CannotEquip,
		#endregion

		InvalidHero,
		BusyHero,
		HeroLevelIsLow,
		HeroActingPowerIsLow,

		AlreadyStarted,

		FinishTimeIsNotYetCome,
		TooLowGemCostToImmediatelyComplete,

		HaveNotStartedYet,
	
		NoEquipmentInventorySpace,
		NoMiscInventorySpace,
		NoHeroInventorySpace,
		MaxInventorySpace,
		MinusCount,
		InvalidAlchemyItem,
		
		#region Bedroom
		Bedroom_AlreadyHasBuff,
		Bedroom_InvalidBed,
		Bedroom_BusyBed,
		Bedroom_NotUsingBed,
		Bedroom_NoConstantSpecForSuchLevel,
		#endregion
		
		Restaurant_WrongProductionSpec,
		Alchemy_WrongProductionSpec,

		PubRequest_WrongCommissionSpec,

		NoProperRecipe,
		/// <summary>
		/// NotEnoughMaterial is a separate value from InnCustomize_NotEnoughMaterial, and
		/// NoProperRecipe is likewise separate from NoRecipe.
		/// </summary>
		NotEnoughMaterial,

		FriendNonExistence,
		FriendConfirmLock,
		FriendConfirmCountExcess,
		FriendCountExcess,

		CannotReduceItemStackCount,

		#region Payment
		InvalidCostType,

		NotEnoughGem,
		NotEnoughFriendshipPoint,
		NotEnoughGold,
		NotEnoughStamina,
		NotEnoughTicket,
		NotEnoughPartyCount,
		#endregion

		NoHero,
		ItemOwnership,
		ItemSlotType,
		ItemClassType,
		ProductItemForSale,
		InnLevelCustom,
		UserNameExist,
		UserNameNotVerified,
		BinaryVersionVerification,
		InvalidOperation,
		PriorQuestNotCleared,
		NotEnoughValue,
		AlreadyCleared,
		NotWeeklyMission,
		NotYet,
		
		#region Document
		FriendServerDocumentKeyNotFound,
		GameServerDocumentKeyNotFound,
		#endregion
		
		ServerControl_ReloadFailure,
		FriendDB_CannotFindFriend,
		LogDB_CannotGetUniqueID,
		LogDB_CannotWriteDocument,
		Packet_LimitExceeded,
		Packet_WrongPacket,
		Packet_AlreadyProcessed,
		InvalidInventoryType,

		#region 잡상인
		Peddler_PeddlerIsBusy,
		Peddler_PeddlerCannotCreated,
		Peddler_CannotFindItem,
		Peddler_CannotFindStore,
		Peddler_TimeRemaining,
		Peddler_NotRegistered,
		Peddler_NotYetReturned,
		Peddler_StoreLevelTooLow,
		Peddler_AlreadyVisited,
		Peddler_AlreadyGone,
		Peddler_CannotFindPeddler,
		Peddler_NewVisitedNotYet,
		Peddler_TargetItemAlreadySold,
		#endregion
		
		
		NotImplemented,
		OverlapItemInstanceID,

		#region Item
		InvalidEquipSlotIndex,
		#endregion
		
		NoTargetItem,		
		
		#region Floor
		InvalidReinforceLevel, 
		LowInnOwnerRoomReinforceLevel,
		#endregion
		
		NoOption,
		
		#region Exploration
		LockedExploration,
		AnotherPartyExists,
		InvalidExplorationPartyMemberCount,
		NoExplorationInfo,
		InvalidExplorationEventIndex,
		AlreadyProcessedExplorationEvent,
		InvalidExplorationEventData,
		#endregion
		
		#region Satan
		IdempotentDataVerification,
		IdempotentInitializeFailed,
		PacketIDUnmatched,
		CouchbaseReadFailed,
		CouchbaseLockFailed,
		CouchbaseCannotOpenMultipleDocumentWithUnlocked,
		CouchbaseDocumentWriteFailed,
		CouchbaseMultipleDocumentWriteFailed_OhMyGod,
		#endregion
		
		#region Auto Point
		AP_GenerationTimeIsNotYetCome,
		AP_InvalidAmount,
		#endregion
		
		OperationPreProcessFailed,
		AccountValidationError,
		
		InvalidMailAction,
		InvalidMoneyType,
		
		Pvp,

		#region CashShop
		CashShop_NotProperApiForCashProduct,
		CashShop_NotProperApiForNonCashProduct,
		CashShop_NotProperShopType,
		CashShop_NotProperProductType,
		CashShop_NotHeroGachaProduct,
		CashShop_InvalidSpecificHeroName,
		
		CashShop_NoPackageProduct,
		
		CashShop_CannotBuyPackageProductInDuration,
		
		DailyReceiptProduct_AlreadyBought,
		DailyReceiptProduct_NotYet,
		
		DailyReceiptProduct_InvalidService,
		
		AutoEarning_InvalidLevel,
		#endregion
		
		Server_LeaderboardGetScoreFailure,
		Server_LeaderboardUpdateScoreFailure,
		Server_LeaderboardSelectScoreFailure,
		
		/// <summary>
		/// FatalError sits among ordinary codes and gets the next sequential value, so its
		/// position, not its name, fixes its number.
		/// </summary>
		FatalError,
		CashShop_CostTypeInvalid,
		InvalidMoneyAmount,
		Gacha_NoTargetGachaType,
		CashShop_CannotFreePurchase,
		CashShop_YouCanFreePurchase,

		#region 튜토리얼
		Tutorial_InvalidTutorialName,
		/// <summary>
		/// Tutorial_AlreadyCleared is a new value, not equal to Tutorial_Cleared in the earlier
		/// tutorial region.
		/// </summary>
		Tutorial_AlreadyCleared,
		#endregion

		SessionExpired,

		#region 용병중개소

		MercenaryBroker_MinimumHeroCountLimit,

		MercenaryBroker_NeedUpdateList,

		MercenaryBroker_InvalidTradeId,

		MercenaryBroker_NotMatchedHero,

		MercenaryBroker_HeroValueLimit,

		MercenaryBroker_WrongHeroGrade,

		MercenaryBroker_WrongHeroClass,

		MercenaryBroker_WrongHeroStat,

		MercenaryBroker_WrongHeroSex,

		MercenaryBroker_WrongHeroHonorHero,

		MercenaryBroker_WrongHeroHonorHeroLevel,

		MercenaryBroker_WrongHeroMinLevel,

		MercenaryBroker_WrongGemForUpdate,
		#endregion

		#region 훈련장
		TrainingRoom_Evolution_NotEnoughLevel,
		TrainingRoom_Evolution_NotEnoughReinforceLevel,
		TrainingRoom_Evolution_MaxEvolutionLevel,

		TrainingRoom_SkillEnhance_NoMatchingHero,
		TrainingRoom_SkillEnhance_NoMoreLevel,

		TrainingRoom_NoSpecForSuchLevel,

		TrainingRoom_BusyScareCrow,
		TrainingRoom_EmptyScareCrow,

		TrainingRoom_NoSuchMaterialForReinforce,
		#endregion

		#region 스킬
		Skill_NoSkillForLevelUp,

		Skill_NoSuchActiveSkill,
		Skill_NoSuchActiveSkillLevel,

		Skill_NoSuchPassiveSkill,
		Skill_NoSuchPassiveSkillLevel,
		#endregion

		Blacksmith_NoSpecForSuchLevel,
		Lobby_NoSpecForSuchLevel,

		#region 층 강화
		AlreadyFloorReinforceBegan,
		CannotFindReinforceStatus,

		InvalidMaterial,
		InvalidTarget,
		InvalidTargetRarity,
		InvalidTargetItemCategory,
		InvalidMaterialID,
		MaterialAlreadyOwnByHero,
		NotEnoughSynthesisValue,
		CannotBeMaterialTargetSelf,

		ReinforceLevelIsLow,

		NotUnlocked,
		#endregion

		#region 제조
		ItemModify_NoSuchWork,
		ItemModify_NotEnoughBlacksmithPoint,
		ItemModify_OccupiedWorkbench,

		ItemOptionFix_InvalidStatus,
		ItemOptionFix_InvalidCount,

		QualityStone_NoSuchGrade,
		OptionFixedStatus_InvalidCount,
		#endregion

		#region 친구
		/// <summary>
		/// Differs from NotEnoughFriendshipPoint in the payment group only by the case of one
		/// letter. Because C# names are case sensitive, these are two members with two different
		/// values. FriendShipNotEnoughPoints in the final block aliases this member, not the
		/// payment one.
		/// </summary>
		NotEnoughFriendShipPoint,
		AlreadyFriend,
		MaxFriendRequestCandidateOverFlow,
		MaxFriendCountOverFlow,
		AlreadySendFriendRequest,
		AlreadySendFriendShipPoint,
		IsNotFriend,
		CannotBeFriendYourSelf,
		NotEnoughFriendDeleteCount,
		#endregion
		
		TooLowPartyPower,
		PartyInfoInvalid,
		SkillSlotInvalid,

		#region 아레나
		ArenaAlreadyJoined,
		ArenaNotYetStarted,
		AlreadyEnteredArena, 
		ArenaIDInvalid,
		AlreadyCalculated,
		SeasonEnded,

		NotEnoughArenaTicket,
		NotEnoughHonorArenaTicket,
		#endregion

		#region 서버 상태
		SessionCreateFailed,
		AlreadyHaveAccount,
		NonexistentAccount,
		ServerIsMaintenance,
		/// <summary>
		/// TimeOut and ClientTimeout further down have different values, and the ServerTimeout
		/// alias points at ClientTimeout rather than at this member.
		/// </summary>
		TimeOut,	
		#endregion
		
		#region 금광채굴기 아레나
		HonorArenaNoSuchTargetEnemyInfo,
		AlreadyEnteredHonorArena,
		HonorArenaIDInvalid,
		HonorArenaAlreadyJoined,
		HonorArenaNotYetStarted,
		HonorArenaNotMatchedGrade,
		HonorArenaNotWinner,
		HonorArenaNoSuperGrandSlammer,
		HonorArenaNotSuperGrandSlammer,
		HonorArenaSuperGrandSlamRuneAlreadyBought,
		#endregion

		#region SMON
		CannotRefreshAccessToken,
		#endregion
		
		#region 부스트 티켓
		InvalidBoostRequest_Cook,
		InvalidBoostRequest_Alchemy,
		InvalidBoostRequest_FloorReinforce,
		InvalidBoostRequest_ItemModify,
		#endregion

		#region 금광채굴기 아레나 보상 상품
		InvalidHonorHeroPurchaseRequest,
		InvalidHonorRunePurchaseRequest,
		#endregion
		
		PubRequestNotCleared,
		AdvertisementCount_Zero,
		
		NoEventInfo,
		WeeklyDungeon_AlreadyRefreshed,
		PubRequest_AlreadyRefreshed,
		
		EmptyAccountID,

		#region Event
		AlreadyReceivedEventReward,
		AlreadyTerminatedEvent,
		#endregion

		HotkeyNotAllowed,
		
		Dungeon_NoRecordToRetry,
		
		SurgaTokenVerifyFailed,
		FormationNotFound,

		AccountLinkFailed,

		InvalidStaminaRefillRequest,

		ClientTimeout,
		LoginFailureInvalidApikey,
		LoginFailure,
		/// <summary>
		/// UserNameExists gets its own value and does not equal UserNameExist declared earlier.
		/// </summary>
		UserNameExists,

		// further members the client code reads
		Account_PlatformResetFailed,

		#region other names of the members above
		/// <summary>
		/// Each alias takes the exact value of the member it names, so alias == original is true
		/// and parsing either name yields the same value. Because they share a value, an alias and
		/// its original cannot both be case labels in one switch, since the compiler rejects
		/// duplicate case values.
		/// </summary>
		FriendShipNotEnoughPoints = NotEnoughFriendShipPoint,
		FriendNotEnoughDeleteCount = NotEnoughFriendDeleteCount,
		// names the client code reads; this order keeps ToString() giving the names above
		WrongPacketTimestamp = BinaryVersionVerification,
		InventoryExpanded_Equip = NoEquipmentInventorySpace,
		InventoryExpanded_Misc = NoMiscInventorySpace,
		NotExistQuest = NotYet,
		/// <summary>
		/// Shares its value with AlreadySendFriendRequest, so any test for either name also matches
		/// the other.
		/// </summary>
		ShortageMailBox = AlreadySendFriendRequest,
		GuerrillaUnableStatusTimeOver = GuerrillaDungeon_NotOpenedDungeon,
		InvalidTradeTime = MercenaryBroker_NeedUpdateList,
		InvalidRarity = InvalidTargetRarity,
		NotEnoughPayBalance = InnCustomize_NotEnoughCompleteCost,
		/// <summary>
		/// Binds to NotEnoughArenaTicket, not to the payment NotEnoughTicket nor to
		/// NotEnoughHonorArenaTicket.
		/// </summary>
		SFT_NOT_ENOUGH_TICKET = NotEnoughArenaTicket,
		FriendRequestCandidateOverflow = MaxFriendRequestCandidateOverFlow,
		FindingUserFailed = FriendNonExistence,
		ItemWrongSpec = NoSpec,
		NotExistAccountMail = NonexistentAccount,
		/// <summary>
		/// Together with FriendNotEnoughDeleteCount above, this gives NotEnoughFriendDeleteCount
		/// three names for one value.
		/// </summary>
		DailyFriendDeleteLimitOverflow = NotEnoughFriendDeleteCount,
		CannotFreePurchase = CashShop_CannotFreePurchase,
		AlreadyBeingFriend = AlreadyFriend,
		GemNotEnough = NotEnoughGem,
		HeroNotMatchedForTradeMercenaryBroker = MercenaryBroker_NotMatchedHero,
		ServerTimeout = ClientTimeout,
		FriendOverflow = MaxFriendCountOverFlow,
		#endregion
	}
}
