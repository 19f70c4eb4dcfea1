using System;
using System.Collections.Generic;

public enum EventRewardConditionType : int
{
	Invalid = 0,
	TavernLevel = 1,
	ClearedScenarioDungeonIndex = 2,
	PackagePurchased = 3,
}

public enum ImmuneType : int
{
	None = 0,
	Stun = 1,
	Petrify = 2,
	Freezing = 4,
	Confusion = 8,
	Silence = 16,
	Poison = 32,
	Burn = 64,
	Bleed = 128,
	KnockDown = 256,
	Aggro = 512,
	ClearAggro = 1024,
	Thorn = 2048,
	ElectricShock = 4096,
	Frostbite = 8192,
	Max = 16384,
}


public enum LimitedEventType : int
{
	Invalid = 0,
	HeroMaxLevel = 1,
	GrowthPackage = 2,
	GuerrillaExp = 3,
	GuerrillaGold = 4,
	HonorHeroGacha = 5,
	NewHeroGacha = 6,
	ItemCollect = 7,
}

public enum MissionType : int
{
	Annihilation = 0,
	Hero = 1,
	MemberCountLimit3 = 2,
	TimeLimit = 3,
	Except_Shield = 4,
	Except_Attack = 5,
	Except_Heal = 6,
}

namespace Inn.Network.API.Definitions.Buff
{
	public enum BuffType : int
	{
		None = 0,
		Buff = 1,
		Debuff = 2,
	}

}

namespace Inn.Network.API.Definitions.ItemGen
{
	public enum ClassType : int
	{
		All = 0,
		Supporter = 1,
		Dealer = 2,
		Tanker = 3,
		Archer = 4,
		Magician = 5,
		Invalid = 6,
	}

	public enum ItemCategory : int
	{
		Equipment = 0,
		Consumable = 1,
		Material = 2,
		Rune = 3,
		Invalid = 4,
	}

	public enum ItemOptionTargetType : int
	{
		Weapon = 0,
		Armor = 1,
		Accessory = 2,
	}

	public enum ItemQuestType : int
	{
		Normal = 0,
		Quest = 1,
	}

	public enum ItemSlotType : int
	{
		Weapon = 0,
		Armor = 1,
		Accessory = 2,
		AtkRune = 3,
		DefRune = 4,
		HpRune = 5,
		MAX = 6,
		NoEquip = 7,
		Helmet = 8,
		Gloves = 9,
		Boots = 10,
	}

	public enum ItemSourceType : int
	{
		Drop = 0,
		Modify = 1,
	}

	public enum ItemSubCategory : int
	{
		Invalid = 0,
		Weapon = 1,
		Armor = 2,
		Accessory = 4,
		CombatConsumable = 8,
		Food = 10,
		ExplorationConsumable = 11,
		AdventTicket = 12,
		EquipmentCancel = 13,
		EvolutionStone = 14,
		ReinforcePowder = 15,
		ModifyStone = 16,
		Material = 32,
		Catalyst = 176,
		AtkRune = 64,
		DefRune = 128,
		HpRune = 160,
		DealerEvolutionStone = 161,
		TankerEvolutionStone = 162,
		ArcherEvolutionStone = 163,
		MagicianEvolutionStone = 164,
		SupporterEvolutionStone = 165,
		EventItem = 166,
		Random = 167,
	}

}

namespace Inn.Network.API.Definitions.Network
{
	public delegate void WebCallback(int statusCode, string responseContent, Dictionary<string, string> responseHeader);

	public interface IWebClient
	{
		void Request(string path, string content, Dictionary<string, string> header, WebCallback callback);
	}

}

namespace Inn.Network.API.Definitions.Peddlers
{
	public enum PeddlerStatus : int
	{
		Ready = 0,
		Searching = 1,
		Selling = 2,
	}

}

namespace Inn.Network.API.Definitions.Spec
{
	public enum AdventQuestType : int
	{
		Base = 0,
		Rare = 1,
	}

	public enum AdventRareQuestMissionType : int
	{
		Dungeon = 0,
		Exploration = 1,
		Alchemy = 2,
		Restaurant = 3,
		Bedroom = 4,
	}

	public enum AdventRareQuestPlayType : int
	{
		DungeonClear = 0,
		InnSuccess = 1,
	}

	public enum AdventRewardType : int
	{
		None = 0,
		Gold = 1,
		Gem = 2,
		Mileage = 3,
		Hero = 4,
		Item = 5,
	}

	public enum AdventStatus : int
	{
		Invalid = 0,
		Prepare = 1,
		Dungeon = 2,
	}

	public enum AlchemyItemType : int
	{
		Invalid = 0,
		Dungeon = 1,
		Exploration = 2,
		UnequipPotion = 3,
		Catalyst = 4,
	}

	public enum AttributeType : int
	{
		None = 0,
		Fire = 1,
		Water = 2,
		Tree = 3,
		Dark = 4,
		Light = 5,
	}

	public enum CashShopPackageInterval : int
	{
		None = 0,
		Day = 1,
		Week = 2,
		Month = 3,
		Year = 4,
		Once = 5,
	}

	public enum CashShopProductType : int
	{
		Gem = 0,
		Gold = 1,
		PremiumHeroGacha = 2,
		CommonHeroGacha = 3,
		PremiumEquipGacha = 4,
		CommonEquipGacha = 5,
		Package = 6,
	}

	public enum CashShopType : int
	{
		GachaShop = 0,
		GemShop = 1,
		GoldShop = 2,
		DailyShop = 3,
		PackageShop = 4,
	}

	public enum EffectHitStartType : int
	{
		OnHit = 0,
		OnBeginning = 1,
	}

	public enum GenderType : int
	{
		None = 0,
		Male = 1,
		Female = 2,
	}

	public enum MainQuestDescType : int
	{
		None = 0,
		QuestOpen = 1,
		QuestStart = 2,
		QuestComplete = 3,
		QuestWorldMap = 4,
		QuestStageStart = 5,
		QuestStageComplete = 6,
		QuestConditionComplete = 7,
		FindBoss = 8,
		QuestVisitCashShop = 9,
		QuestVisitPub = 10,
		QuestVisitBlacksmith = 11,
		QuestVisitExploration = 12,
		QuestVisitAlchemy = 13,
		QuestVisitRestaurant = 14,
	}

	public enum MainQuestDropsetType : int
	{
		Item = 0,
		Hero = 1,
	}

	public enum MainQuestOpenCondition : int
	{
		None = 0,
		QuestStart = 1,
		QuestComplete = 2,
	}

	public enum MainQuestOpenContentType : int
	{
		None = 0,
		Scenario = 1,
		Exploration = 2,
		Floor = 3,
		LockContent = 4,
	}

	public enum NoticeType : int
	{
		Invalid = 0,
		Event = 1,
		Shop = 2,
		Notice = 3,
	}

	public enum PackageProductType : int
	{
		Invalid = 0,
		Gem = 1,
		Gold = 2,
		Equipment = 3,
		Hero = 4,
		HonorHero = 5,
		DealerStone = 6,
		TankerStone = 7,
		SupporterStone = 8,
		ArcherStone = 9,
		MagicianStone = 10,
		Weapon = 11,
		Armor = 12,
		Accessory = 13,
		Catalyst = 14,
	}

	public enum PackageType : int
	{
		MonthlyPackage = 0,
		TranscendPackage = 1,
		GrowthPackage = 2,
		CatalystPackage = 3,
	}

	public enum PassiveSkillType : int
	{
		Normal = 0,
		Advanced = 1,
	}

	public enum PubEmergencyRequestMissionType : int
	{
		Invalid = 0,
		SpawnInn = 1,
		FixRoom = 2,
		TouchHero = 3,
		TouchTrash = 4,
	}

	public enum PubEmergencyRequestPlayType : int
	{
		Invalid = 0,
		Touch = 1,
		Save = 2,
	}

	public enum PubEmergencyRequestSpawnType : int
	{
		Invalid = 0,
		Random = 1,
		Object = 2,
	}

	public enum PubRareRequestMissionType : int
	{
		Invalid = 0,
		Dungeon = 1,
		Exploration = 2,
		Alchemy = 3,
		Restaurant = 4,
		Bedroom = 5,
		FloorReinforce = 6,
		CashShop = 7,
		Blacksmith = 8,
		Training = 9,
		UsePotion = 10,
		ReturnHero = 11,
		DailyDungeon = 12,
		HonorShop = 13,
		PVP = 14,
		RemoveItem = 15,
	}

	public enum PubRareRequestPlayType : int
	{
		Invalid = 0,
		DungeonClear = 1,
		InnSuccess = 2,
	}

	public enum PubRequestAppearType : int
	{
		Invalid = 0,
		MainScenario = 1,
		StageClear = 2,
		UniqueMainScenario = 3,
		UniqueStageClear = 4,
	}

	public enum PubRequestType : int
	{
		Invalid = 0,
		Collecting = 1,
		Acting = 2,
		Playing = 3,
		QuestItem = 4,
	}

	public enum SkillChainCategory : int
	{
		None = 0,
		Attack = 1,
		Heal = 2,
		Buff = 3,
		Debuff = 4,
	}

	public enum SkillHandler : int
	{
		NONE = 0,
		Heal = 1,
		LogicalHitOnTarget = 2,
		StraightProjectile = 3,
		WhirlWind = 4,
		LeapAttack = 5,
		StraightPiercingProjectile = 6,
		FingerKick = 7,
	}

	public enum SkillHitEffectType : int
	{
		Trailing = 0,
		FixedCenter = 1,
		FixedOnCollider = 2,
	}

	public enum SkillKnockBackType : int
	{
		Always = 0,
		BySize = 1,
		Default = 2,
	}

	public enum SkillMoveType : int
	{
		None = 0,
		WHIRLWIND = 1,
		DASH = 2,
		BLINK3 = 3,
		LEAPATTACK = 4,
	}

	public enum SkillRangeTarget : int
	{
		Self = 0,
		TargetEnemy = 1,
		None = 2,
	}

	public enum SkillRangeType : int
	{
		Circle = 0,
		Box = 1,
		None = 2,
	}

	public enum SkillTargetType : int
	{
		Enemy = 0,
		EnemyAll = 1,
		Party = 2,
		PartyAll = 3,
		Self = 4,
		Invalid = 5,
	}

	public enum SkillType : int
	{
		Base = 0,
		Active = 1,
	}

	public enum SuperArmorType : int
	{
		NONE = 0,
		IgnoreDamage = 1,
		IgnoreKnockBackPoint = 2,
		IgnoreBoth = 3,
	}

}

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
	public enum GuerrillaRewardType : int
	{
		Invalid = 0,
		Gold = 1,
		HeroExp = 2,
	}

}

namespace Inn.Network.API.Definitions.Types
{
	public enum ActorAttackType : int
	{
		None = 0,
		Melee = 1,
		Ranged = 2,
	}

	public enum ActorFoeType : int
	{
		Friend = 0,
		Enemy = 1,
		NPC = 2,
		Citizen = 3,
		Noblesse = 4,
		User = 5,
		DeliveryMan = 6,
		QuestHero = 7,
	}

	public enum ActorSize : int
	{
		Small = 0,
		Medium = 1,
		Large = 2,
		Huge = 3,
	}

	public enum ActorType : int
	{
		Hero = 0,
		Monster = 1,
		NPC = 2,
		None = 3,
	}

	public enum BasementGrade : int
	{
		Normal = 0,
		Advanced = 1,
	}

	public enum BasementType : int
	{
		GoldMine = 0,
		OreMine = 1,
		WoodStorage = 2,
		TanYard = 3,
		Laboratory = 4,
	}

	public enum BuffEffectLocationType : int
	{
		Body = 0,
		Head = 1,
	}

	public enum CostType : int
	{
		Gold = 0,
		Gem = 1,
		Mileage = 2,
		Coupon = 3,
		FreePurchase = 4,
		Cash = 5,
		Stamina = 6,
		Equipment = 7,
		Hero = 8,
		Consumable = 9,
		FriendshipPoint = 10,
		Rune = 11,
		None = 12,
	}

	public enum DungeonAttributeType : int
	{
		None = 0,
		Fire = 1,
		Water = 2,
		Tree = 3,
		Dark = 4,
		Light = 5,
	}

	public enum EquipSortingType : int
	{
		Grade = 0,
		Reinforcement = 1,
		PhysicalAtk = 2,
		MagicalAtk = 3,
		PhysicalAC = 4,
		MagicalAC = 5,
		HP = 6,
		Critical = 7,
		Accuracy = 8,
		Evade = 9,
		Type = 10,
		Quest = 11,
		Invalid = 12,
	}

	public enum FloorBonusType : int
	{
		PeddlerBuyPrice = 0,
		ExploreItemEvent = 1,
		MercenaryBrokerReward = 2,
		ItemModificationMaxOption = 3,
		HeroEvolutionPassiveSkillGainValue = 4,
	}

	public enum FloorEnhanceType : int
	{
		None = 0,
		CurrentLevel = 1,
		RequestLevel = 2,
		ActingpowerDecreaseTimePassive = 3,
		AdditionGold = 4,
		AdditionExp = 5,
		VisitSeller = 6,
		RecipeLevel = 7,
		Reinforce = 8,
		GoldGainBonus = 9,
		RecoverActingpower = 10,
		ShopReduceTime = 11,
		ShopMakingValue = 12,
		MaximumWaypoint = 13,
		RequestCountLimit = 14,
	}

	public enum FloorInfoDataType : int
	{
		AlchemyAllGrade = 0,
		AlchemyRecipe = 1,
		BuffAbilityAttack = 2,
		BuffAbilityAttackAndDefense = 3,
		BuffAbilityDefense = 4,
		CookRecipe = 5,
		FloorLevelLimit = 6,
		FloorUpgradeLimit = 7,
		FriendsAddLimit = 8,
		MaxSubQuestCount = 9,
		SubQuestRewardGem = 10,
		SubQuestRewardGold = 11,
		SubQuestRewardHonor = 12,
		SubQuestRewardStamina = 13,
		TrainingGainExp = 14,
		TrainingHeroCount = 15,
		DisassembleItemGain = 16,
		None = 17,
	}

	public enum HeroEffectSoundType : int
	{
		WALK_L_01 = 0,
		WALK_R_01 = 1,
		RUN_L_01 = 2,
		RUN_R_01 = 3,
		SIT_01 = 4,
		STAND_R_01 = 5,
		STAND_L_01 = 6,
		DOWN = 7,
		SKILL_BASE = 8,
	}

	public enum HeroGrade : int
	{
		Grade1 = 0,
		Grade2 = 1,
		Grade3 = 2,
		Grade4 = 3,
		Grade5 = 4,
		Grade6 = 5,
		Grade7 = 6,
		Grade8 = 7,
		Grade9 = 8,
		COUNT = 9,
		Random = 10,
		Invalid = 11,
	}

	public enum HeroMasteryType : int
	{
		Alchemy = 0,
		Blacksmith = 1,
		Cook = 2,
		Build = 3,
		Exploration = 4,
		None = 5,
	}

	public enum HeroSortingType : int
	{
		Grade = 0,
		Honor = 1,
		EvolutionLevel = 2,
		Reinforcement = 3,
		Level = 4,
		Class = 5,
		PhysicalAtk = 6,
		MagicalAtk = 7,
		PhysicalAC = 8,
		MagicalAC = 9,
		HP = 10,
		MasteryAlchemy = 11,
		MasteryBlacksmith = 12,
		MasteryCook = 13,
		MasteryBuild = 14,
		MasteryExploration = 15,
		ActionType = 16,
		Invalid = 17,
	}

	public enum HeroType : int
	{
		Invalid = 0,
		Physical = 1,
		Magical = 2,
	}

	public enum InterruptType : int
	{
		None = 0,
		CallForDungeon = 1,
		CallForBlacksmith = 2,
		CallForRestaurant = 3,
		CallForTraining = 4,
	}

	public enum InventoryType : int
	{
		Hero = 0,
		Equipment = 1,
		Miscellaneous = 2,
	}

	public enum ItemInnerGrade : int
	{
		Invalid = 0,
		Grade1 = 1,
		Grade2 = 2,
		Grade3 = 3,
		Grade4 = 4,
		Grade5 = 5,
		Grade6 = 6,
	}

	public enum ItemMainValueType : int
	{
		Attack = 0,
		Defence = 1,
		BlockChance = 2,
		EvadeChance = 3,
		MaxHP = 4,
		Regen = 5,
		CriticalRatio = 6,
		CriticalDamageRatio = 7,
		BP = 8,
		CP = 9,
		UseSkill = 10,
		Stamina = 11,
		HeroExp = 12,
		PhysicalAtk = 13,
		PhysicalAC = 14,
		MagicalAtk = 15,
		MagicalAC = 16,
		Critical = 17,
		CriticalDmg = 18,
		Dodge = 19,
		Block = 20,
		HP = 21,
		Food = 22,
		Invalid = 23,
	}

	public enum LanguageType : int
	{
		English = 0,
		Korean = 1,
		Chinese = 2,
		Japanese = 3,
		Indonesian = 4,
	}

	public enum LevelActorGroupType : int
	{
		Inn = 0,
		FloorDungeon = 1,
		LargeDungeon = 2,
	}

	public enum LevelEffectSoundType : int
	{
		NONE_YET = 0,
		COUNT = 1,
	}

	public enum LevelFeatureType : int
	{
		Door = 0,
		Sit = 1,
		Portal = 2,
		SleepL = 3,
		SleepR = 4,
		GenuineFusion = 5,
		Fusion = 6,
		FusionL = 7,
		FusionR = 8,
		COUNT = 9,
	}

	public enum LevelType : int
	{
		Lobby = 0,
		Pub = 1,
		Bedroom = 2,
		DungeonGate = 3,
		Blacksmith = 4,
		InnOwnerRoom = 5,
		Shop = 6,
		Restaurant = 7,
		TrainingRoom = 8,
		GameRoom = 9,
		FloorDungeon = 10,
		ModuleDungeon = 11,
		PvP = 12,
		Decoration = 13,
		None = 14,
	}

	public enum MailActionTypes : int
	{
		Invalid = 0,
		IssueMoney = 1,
		IssueEquipmentItemAction = 2,
		IssueMiscItemAction = 3,
		IssueHeroAction = 4,
		FriendRequest = 5,
	}

	public enum MarketTypes : int
	{
		DEV = 0,
		GOOGLE = 1,
		APPLE = 2,
	}

	public enum MercenaryConditionType : int
	{
		MasteryBuild = 0,
		MasteryBlacksmith = 1,
		MasteryExploration = 2,
		MasteryCook = 3,
		MasteryAlchemy = 4,
		ClassArcher = 5,
		ClassTanker = 6,
		ClassMagician = 7,
		ClassSupporter = 8,
		ClassDealer = 9,
		SexMale = 10,
		SexFemale = 11,
		StatSumAtk = 12,
		StatPhysicalAC = 13,
		StatMagicalAC = 14,
		StatHit = 15,
		StatHP = 16,
		StatDodge = 17,
		HonorHero = 18,
		HonorMaxLevel = 19,
		HeroMinLevel = 20,
		All = 21,
		None = 22,
	}

	public enum MiscSortingType : int
	{
		Type = 0,
		Grade = 1,
		Quest = 2,
		Invalid = 3,
	}

	public enum MoneyTypes : int
	{
		Invalid = 0,
		Gem = 1,
		Gold = 2,
		Mileage = 3,
		Stamina = 4,
		FriendshipPoint = 5,
	}

	public enum ParamType : int
	{
		PhysicalAtk = 0,
		MagicalAtk = 1,
		HP = 2,
		Hit = 3,
		Dodge = 4,
		PhysicalAC = 5,
		MagicalAC = 6,
		ManaMax = 7,
		ManaGain = 8,
		Critical = 9,
		CriticalDmg = 10,
		Block = 11,
		BlockDmg = 12,
		DeBuffDamageRatio = 13,
		ExplorationPoint = 14,
		ExplorationMax = 15,
		BlacksmithPoint = 16,
		BlacksmithMax = 17,
		CookPoint = 18,
		CookMax = 19,
		AlchemyPoint = 20,
		AlchemyMax = 21,
		BuildPoint = 22,
		BuildMax = 23,
		CurHP = 24,
		KnockBack = 25,
		SumAtk = 26,
		SumAC = 27,
		Regeneration = 28,
		ReflectDamage = 29,
		DrainLife = 30,
		Exploration_HeroExp = 31,
		Exploration_AddItem = 32,
		MAX = 33,
		Invalid = 34,
	}

	public enum PartyType : int
	{
		Invalid = 0,
		ScenarioDungeon = 1,
		WeeklyDungeon = 2,
		GuerrillaDungeon = 3,
		AdventDungeon = 4,
		Pvp = 5,
		Exploration = 6,
	}

	public enum PassiveSkillGrade : int
	{
		F = 0,
		D = 1,
		C = 2,
		B = 3,
		A = 4,
		S = 5,
	}

	public enum PeddlerSellingPriceType : int
	{
		Normal = 0,
		Expensive = 1,
		Overcharging = 2,
	}

	public enum PlatformTypes : int
	{
		DEV = 0,
		GOOGLE = 1,
		APPLE = 2,
		FACEBOOK = 3,
		Test = DEV,
		Local = DEV,
		Google = GOOGLE,
		Apple = APPLE,
		Facebook = FACEBOOK,
	}

	public enum ProductType : int
	{
		Weapon = 0,
		Armor = 1,
		Accessory = 2,
		LifeConsumable = 3,
		CombatConsumable = 4,
	}

	public enum PropEffectSoundType : int
	{
		FIRST_APPEAR_01 = 0,
		COUNT = 1,
	}

	public enum RankingRewardDataRankType : int
	{
		Rank = 0,
		Percentage = 1,
		Last = Rank,
	}

	public enum Rarity : int
	{
		Grade1 = 0,
		Grade2 = 1,
		Grade3 = 2,
		Grade4 = 3,
		Grade5 = 4,
		Grade6 = 5,
		Grade7 = 6,
		Grade8 = 7,
		Grade9 = 8,
		COUNT = 9,
		Random = 10,
	}

	public enum RetryDungeonType : int
	{
		ScenarioDungeon = 0,
		WeeklyDungeon = 1,
		GuerrillaDungeon = 2,
		Arena = 3,
		HonorArena = 4,
	}

	public enum RewardType : int
	{
		Equipment = 0,
		Gem = 1,
		Gold = 2,
		Hero = 3,
		HonorPoint = 4,
		Stamina = 5,
	}

	public enum SNSTypes : int
	{
		NONE = 0,
		GOOGLE = 1,
		APPLE = 2,
		FACEBOOK = 3,
		NAVER = 4,
	}

}
