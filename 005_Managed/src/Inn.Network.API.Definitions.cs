/*
 * Declares the int-backed enumerations the network API and client share for events, items, skills,
 * heroes, levels, shops, costs and platforms, plus one delegate and one interface for web
 * requests. Every enum is backed by int, so a number read from data maps to a member by value, and
 * any int can be cast in even when no member carries it. Many enums add alias members that reuse
 * an existing value. An alias is the same value, so equality, casts and Enum.Parse of either name
 * give one result. The only contract with behaviour is IWebClient.Request, which returns nothing
 * and hands its outcome to the WebCallback passed in.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Invalid is 0, so an unset field of this type reads as Invalid. AdventureLevel and StageClear are
/// the values 1 and 2, so a switch can list only one name of each pair, because C# rejects two case
/// labels with the same constant.
/// </summary>
public enum EventRewardConditionType : int
{
	Invalid = 0,
	TavernLevel = 1,
	ClearedScenarioDungeonIndex = 2,
	PackagePurchased = 3,

	#region other names of the members above
	// names the client code reads for the members above
	AdventureLevel = TavernLevel,
	StageClear = ClearedScenarioDungeonIndex,
	#endregion
}

/// <summary>
/// Each member after None is a distinct power of two, so several immunities fit in one value with
/// bitwise OR and are tested with AND. For example, Stun | Silence is 1 | 16 = 17, and 17 &amp;
/// Poison (32) is 0. The enum has no Flags attribute, so ToString of a combined value such as 17
/// gives the digits, not member names.
/// </summary>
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
	/// <summary>
	/// Max, 16384, is one bit above Frostbite (8192). A value holding every bit from Stun to
	/// Frostbite is 16383, which is still below Max.
	/// </summary>
	Max = 16384,

	#region other names of the members above
	// names the client code reads for the members above
	No = None,
	Petrification = Petrify,
	Freeze = Freezing,
	Knockback = KnockDown,
	#endregion
}


/// <summary>
/// Invalid is 0, the value an unset field holds. Members 1–12 run without gaps, and the aliases
/// below reuse only the values 1–5.
/// </summary>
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

	// further members the client code reads
	Packages_Ep10 = 8,
	Reward = 9,
	GOLDSHOP2x = 10,
	SUMMON2x = 11,
	ConquestHuntress = 12,

	#region other names of the members above
	// names the client code reads for the members above
	HeroLevelMax = HeroMaxLevel,
	Packages = GrowthPackage,
	GuerrillaExpx2 = GuerrillaExp,
	GuerrillaGoldx2 = GuerrillaGold,
	ImmortalHeroGacha = HonorHeroGacha,
	#endregion
}

/// <summary>
/// No member stands for none: Annihilation is 0, so a default or zero-filled MissionType reads as
/// Annihilation.
/// </summary>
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
	/// <summary>
	/// None is 0. IMMEDIATECOMMON is a third non-None value (3), so a value that is not Buff is not
	/// always Debuff.
	/// </summary>
	public enum BuffType : int
	{
		None = 0,
		Buff = 1,
		Debuff = 2,

		// further members the client code reads
		IMMEDIATECOMMON = 3,
	}

}

namespace Inn.Network.API.Definitions.ItemGen
{
	/// <summary>
	/// All is 0 and Invalid is 6, with the five classes at 1–5 between them, so a default ClassType
	/// reads as All rather than Invalid. Every alias reuses one of these seven values. For example,
	/// Fighter, Warrior, DEALER and ASSASSIN all equal Dealer (2), so Enum.Parse of any of them
	/// yields 2.
	/// </summary>
	public enum ClassType : int
	{
		All = 0,
		Supporter = 1,
		Dealer = 2,
		Tanker = 3,
		Archer = 4,
		Magician = 5,
		Invalid = 6,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		God = Invalid,
		Fighter = Dealer,
		Wizard = Magician,
		WIZARD = Magician,
		Vampire = Archer,
		DEALER = Dealer,
		Warrior = Dealer,
		TANKER = Tanker,
		CL0000 = All,
		Common = All,
		KNIGHT = Tanker,
		ARCHER = Archer,
		EliteWarrior = Tanker,
		INVALID = Invalid,
		MAGICIAN = Magician,
		Healer = Supporter,
		Mage = Magician,
		HEALER = Supporter,
		CL0006 = Invalid,
		Priest = Supporter,
		Knight = Tanker,
		Cleric = Supporter,
		CLERIC = Supporter,
		ASSASSIN = Dealer,
		#endregion
	}

	/// <summary>
	/// Equipment is 0 and is what an unset field reads as. Invalid is 4 and sits inside the range,
	/// with Currency (5) after it, so a bound check such as value &lt; Invalid leaves Currency out.
	/// Weapon and Armor here are aliases of Equipment, while ItemSlotType and ItemSubCategory give
	/// them values of their own.
	/// </summary>
	public enum ItemCategory : int
	{
		Equipment = 0,
		Consumable = 1,
		Material = 2,
		Rune = 3,
		Invalid = 4,

		// further members the client code reads
		Currency = 5,

		#region other names of the members above
		// names the client code reads for the members above
		EQUIPMENT = Equipment,
		Weapon = Equipment,
		Armor = Equipment,
		Consumables = Consumable,
		EQUIPMENT_MATERIAL = Material,
		Useless = Rune,
		Guardian = Rune,
		#endregion
	}

	/// <summary>
	/// Offense shares 1 with Armor and DefAcc shares 2 with Accessory. The values 0–2 match Weapon,
	/// Armor and Accessory in ItemSlotType and ProductType, so a cast between these enums keeps
	/// those three names.
	/// </summary>
	public enum ItemOptionTargetType : int
	{
		Weapon = 0,
		Armor = 1,
		Accessory = 2,

		#region other names of the members above
		// names the client code reads for the members above
		Offense = Armor,
		DefAcc = Accessory,
		#endregion
	}

	/// <summary>
	/// Only the values 0 and 1 exist. None, Common and invalid all equal Normal, so those names and
	/// a default field all mean 0. QuestItem, HT0001 and MainQuestSelectItem all equal Quest (1).
	/// </summary>
	public enum ItemQuestType : int
	{
		Normal = 0,
		Quest = 1,

		#region other names of the members above
		// names the client code reads for the members above
		None = Normal,
		Common = Normal,
		invalid = Normal,
		QuestItem = Quest,
		HT0001 = Quest,
		MainQuestSelectItem = Quest,
		#endregion
	}

	/// <summary>
	/// MAX (6) equals the number of slots declared before it, Weapon through HpRune (0–5), so an
	/// array of length (int)MAX indexed by slot covers exactly those six. NoEquip (7) and Helmet,
	/// Gloves and Boots (8–10) lie past MAX and have no index in such an array. None is an alias of
	/// NoEquip, not 0; a default ItemSlotType is Weapon.
	/// </summary>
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

		#region other names of the members above
		// names the client code reads for the members above
		SubWeapon = Armor,
		Set_1 = Accessory,
		Rune_1 = AtkRune,
		Rune_2 = DefRune,
		Artifact = HpRune,
		None = NoEquip,
		#endregion
	}

	/// <summary>
	/// Drop is 0, so an unset source reads as Drop. ItemDropSet and ItemModify are the same two
	/// values.
	/// </summary>
	public enum ItemSourceType : int
	{
		Drop = 0,
		Modify = 1,

		#region other names of the members above
		// names the client code reads for the members above
		ItemDropSet = Drop,
		ItemModify = Modify,
		#endregion
	}

	/// <summary>
	/// The values are sparse and are not in declaration order. Catalyst (176) is written between
	/// Material and AtkRune, yet it is the largest value. Enum.GetValues returns members sorted by
	/// value, so it lists Catalyst last, after Random (167). Only the early values 1, 2, 4 and 8
	/// are single bits, so bitwise AND does not isolate a category: HpRune (160) &amp; Material
	/// (32) is 32.
	/// </summary>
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

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Rune_HP = HpRune,
		HeroRune2 = DefRune,
		StatDefense = DefRune,
		MATERIAL_UNEQUIP = EquipmentCancel,
		MiscReinforcePowder = ReinforcePowder,
		Necklace = Accessory,
		MiscEvolutionItem = EvolutionStone,
		HeroSubWeapon = Armor,
		/// <summary>
		/// None, Default and Level_0_None all equal Invalid, 0, the value an unset field holds.
		/// </summary>
		None = Invalid,
		Default = Invalid,
		ReinforceMaterial = Material,
		StatAttack = AtkRune,
		HeroRune1 = AtkRune,
		Sword = Weapon,
		MiscModifyStone = ModifyStone,
		Fodder = Material,
		Shield = Armor,
		HeroSet1 = Accessory,
		Dungeon_Potion = ExplorationConsumable,
		Ore = ReinforcePowder,
		HeroArtifact = HpRune,
		Rune_Defence = DefRune,
		HeroWeapon = Weapon,
		Rune_Attack = AtkRune,
		Level_0_None = Invalid,
		StatHelper = HpRune,
		#endregion
	}

}

namespace Inn.Network.API.Definitions.Network
{
	/// <summary>
	/// The delegate carries the numeric status code, the response body as a string and the response
	/// headers keyed by header name. It sets no rule for failures; the values passed are up to
	/// whichever IWebClient invokes it.
	/// </summary>
	public delegate void WebCallback(int statusCode, string responseContent, Dictionary<string, string> responseHeader);

	/// <summary>
	/// Request returns void, so a caller sees the status, body and headers only when the
	/// implementation invokes the callback. This interface does not fix on which thread that
	/// happens, or when.
	/// </summary>
	public interface IWebClient
	{
		void Request(string path, string content, Dictionary<string, string> header, WebCallback callback);
	}

}

namespace Inn.Network.API.Definitions.Peddlers
{
	/// <summary>
	/// Ready is 0, so a peddler status left unset reads as Ready. Searching and Selling are 1 and
	/// 2.
	/// </summary>
	public enum PeddlerStatus : int
	{
		Ready = 0,
		Searching = 1,
		Selling = 2,
	}

}

namespace Inn.Network.API.Definitions.Spec
{
	/// <summary>
	/// Every alias maps to Base (0) or Rare (1). For example, GatheringOrder and BaseQuest both
	/// give 0.
	/// </summary>
	public enum AdventQuestType : int
	{
		Base = 0,
		Rare = 1,

		#region other names of the members above
		// names the client code reads for the members above
		BaseQuest = Base,
		GatheringOrder = Base,
		RareQuest = Rare,
		ImproveGrade = Rare,
		#endregion
	}

	/// <summary>
	/// Dungeon is 0, so there is no separate none value. The same names in
	/// PubRareRequestMissionType sit one higher, Dungeon 1 through Bedroom 5, because that enum
	/// puts Invalid at 0. A numeric copy between the two shifts the meaning by one, so 3 is
	/// Restaurant here but Alchemy there.
	/// </summary>
	public enum AdventRareQuestMissionType : int
	{
		Dungeon = 0,
		Exploration = 1,
		Alchemy = 2,
		Restaurant = 3,
		Bedroom = 4,

		#region other names of the members above
		// names the client code reads for the members above
		ClearDungeon = Dungeon,
		ClearExploration = Exploration,
		ProduceItem = Alchemy,
		CookingFood = Restaurant,
		ReceiveRowlityFood = Restaurant,
		Use_Bed = Bedroom,
		PossesionGem = Bedroom,
		#endregion
	}

	/// <summary>
	/// DungeonClear is 0 and InnSuccess is 1 here, while PubRareRequestPlayType puts them at 1 and
	/// 2 behind Invalid, so copying a number between the two needs an offset of one.
	/// </summary>
	public enum AdventRareQuestPlayType : int
	{
		DungeonClear = 0,
		InnSuccess = 1,
	}

	/// <summary>
	/// None is 0, and GenItem is the same value as Item (5).
	/// </summary>
	public enum AdventRewardType : int
	{
		None = 0,
		Gold = 1,
		Gem = 2,
		Mileage = 3,
		Hero = 4,
		Item = 5,

		#region other names of the members above
		// names the client code reads for the members above
		GenItem = Item,
		#endregion
	}

	/// <summary>
	/// Only three values exist, 0–2, and all eleven aliases fold onto them. PREPARING equals
	/// Invalid (0) while Preparing equals Prepare (1), so two names that differ only in letter case
	/// parse to different values with case-sensitive Enum.Parse.
	/// </summary>
	public enum AdventStatus : int
	{
		Invalid = 0,
		Prepare = 1,
		Dungeon = 2,

		#region other names of the members above
		// names the client code reads for the members above
		None = Invalid,
		Idle = Invalid,
		Unopened = Invalid,
		PREPARING = Invalid,
		Preparing = Prepare,
		Progressed = Prepare,
		ENTERING = Prepare,
		Ing = Dungeon,
		Open = Dungeon,
		InviteScene = Dungeon,
		RUNNING = Dungeon,
		#endregion
	}

	/// <summary>
	/// Invalid is 0; the four alchemy item kinds are 1–4 with no aliases.
	/// </summary>
	public enum AlchemyItemType : int
	{
		Invalid = 0,
		Dungeon = 1,
		Exploration = 2,
		UnequipPotion = 3,
		Catalyst = 4,
	}

	/// <summary>
	/// The names and values, None 0 through Light 5, are the same as in DungeonAttributeType, so a
	/// cast between the two keeps each element name.
	/// </summary>
	public enum AttributeType : int
	{
		None = 0,
		Fire = 1,
		Water = 2,
		Tree = 3,
		Dark = 4,
		Light = 5,
	}

	/// <summary>
	/// None is 0, and its alias Unlimited shares that value, so an unset interval reads as
	/// Unlimited as well as None. Once (5) follows Year, and MONTHLY and Monthly both equal Month
	/// (3).
	/// </summary>
	public enum CashShopPackageInterval : int
	{
		None = 0,
		Day = 1,
		Week = 2,
		Month = 3,
		Year = 4,
		Once = 5,

		#region other names of the members above
		// names the client code reads for the members above
		Unlimited = None,
		Daily = Day,
		Weekly = Week,
		Monthly = Month,
		MONTHLY = Month,
		Yearly = Year,
		OneTime = Once,
		#endregion
	}

	/// <summary>
	/// Gem is 0, so a default product reads as Gem. CASH is an alias of Gold (1), not a separate
	/// value. Legendary equals PremiumHeroGacha (2) and Honor equals CommonHeroGacha (3).
	/// </summary>
	public enum CashShopProductType : int
	{
		Gem = 0,
		Gold = 1,
		PremiumHeroGacha = 2,
		CommonHeroGacha = 3,
		PremiumEquipGacha = 4,
		CommonEquipGacha = 5,
		Package = 6,

		#region other names of the members above
		// names the client code reads for the members above
		GEM = Gem,
		CASH = Gold,
		MULTI_SUMMON_STONE = PremiumHeroGacha,
		Legendary = PremiumHeroGacha,
		SINGLE_SUMMON_STONE = CommonHeroGacha,
		Honor = CommonHeroGacha,
		MULTI_SUMMON_EQUIP = PremiumEquipGacha,
		SINGLE_SUMMON_EQUIP = CommonEquipGacha,
		PACKAGE = Package,
		#endregion
	}

	/// <summary>
	/// GachaShop is 0, so an unset shop reads as GachaShop. EasyCharge, BlueStarEvent and
	/// ScenarioHeroMoney (5–7) have no aliases, while each of the first five shops has two or more.
	/// Gem and GEM, Gold and GOLD, and Package and PACKAGE are case variants of a single value
	/// each.
	/// </summary>
	public enum CashShopType : int
	{
		GachaShop = 0,
		GemShop = 1,
		GoldShop = 2,
		DailyShop = 3,
		PackageShop = 4,

		// further members the client code reads
		EasyCharge = 5,
		BlueStarEvent = 6,
		ScenarioHeroMoney = 7,

		#region other names of the members above
		// names the client code reads for the members above
		STONE = GachaShop,
		Dia = GachaShop,
		GEM = GemShop,
		Gem = GemShop,
		RealMoneyGem = GemShop,
		GOLD = GoldShop,
		Gold = GoldShop,
		DAILYGEM = DailyShop,
		DailyGem = DailyShop,
		PACKAGE = PackageShop,
		Package = PackageShop,
		#endregion
	}

	/// <summary>
	/// OnHit is 0, and One_Shot and Projectile both equal OnBeginning (1).
	/// </summary>
	public enum EffectHitStartType : int
	{
		OnHit = 0,
		OnBeginning = 1,

		#region other names of the members above
		// names the client code reads for the members above
		One_Shot = OnBeginning,
		Projectile = OnBeginning,
		#endregion
	}

	/// <summary>
	/// Neutral equals None (0), the value an unset field holds; MALE and FEMALE repeat 1 and 2.
	/// </summary>
	public enum GenderType : int
	{
		None = 0,
		Male = 1,
		Female = 2,

		#region other names of the members above
		// names the client code reads for the members above
		Neutral = None,
		MALE = Male,
		FEMALE = Female,
		#endregion
	}

	/// <summary>
	/// The values run 0–18 with no gaps, and the aliases reuse only values from 2 to 14.
	/// CommissionStart is an alias of QuestStart (2), while CommissionContinue (15) is its own
	/// value, so the Commission names do not form one numeric block.
	/// </summary>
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

		// further members the client code reads
		CommissionContinue = 15,
		ComissionPending = 16,
		EndingStart = 17,
		InnInnDialog = 18,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Dungeon_EnterWithFellows = QuestStageStart,
		Type11 = QuestVisitBlacksmith,
		CommissionStart = QuestStart,
		Complete = QuestComplete,
		Dungeon_BossMonster = FindBoss,
		FINISH = QuestConditionComplete,
		DungeonInnDialog = QuestWorldMap,
		TutorialR = QuestVisitPub,
		OpenRestaurant = QuestVisitRestaurant,
		#endregion
	}

	/// <summary>
	/// Only Item (0) and Hero (1) exist, and each has one alias.
	/// </summary>
	public enum MainQuestDropsetType : int
	{
		Item = 0,
		Hero = 1,

		#region other names of the members above
		// names the client code reads for the members above
		DropDataItem = Item,
		DropDataHero = Hero,
		#endregion
	}

	/// <summary>
	/// START and Start are both 1. AlwaysPopUp is the same value as QuestComplete (2), so a
	/// condition stored as 2 matches either name.
	/// </summary>
	public enum MainQuestOpenCondition : int
	{
		None = 0,
		QuestStart = 1,
		QuestComplete = 2,

		#region other names of the members above
		// names the client code reads for the members above
		START = QuestStart,
		Start = QuestStart,
		Complete = QuestComplete,
		AlwaysPopUp = QuestComplete,
		#endregion
	}

	/// <summary>
	/// Stage is an alias of Scenario (1), while STAGE is an alias of Exploration (2). The two names
	/// differ only in case but hold different values. Character (5) follows LockContent.
	/// </summary>
	public enum MainQuestOpenContentType : int
	{
		None = 0,
		Scenario = 1,
		Exploration = 2,
		Floor = 3,
		LockContent = 4,

		// further members the client code reads
		Character = 5,

		#region other names of the members above
		// names the client code reads for the members above
		ScenarioDungen = Scenario,
		Stage = Scenario,
		ExpDungeon = Exploration,
		STAGE = Exploration,
		Level = Floor,
		Contents = Floor,
		#endregion
	}

	/// <summary>
	/// Invalid is 0, so an unset notice is distinct from Event, Shop and Notice (1–3).
	/// </summary>
	public enum NoticeType : int
	{
		Invalid = 0,
		Event = 1,
		Shop = 2,
		Notice = 3,
	}

	/// <summary>
	/// Invalid is 0 and the products run 1–14. HERO5 and HERO11 both equal Hero (4), so the digits
	/// in those names do not change the stored value.
	/// </summary>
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

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		VampireHeroClassStone = ArcherStone,
		HERO11 = Hero,
		PriestHeroClassStone = SupporterStone,
		HERO5 = Hero,
		WEAPON = Weapon,
		WarriorHeroClassStone = DealerStone,
		WizardHeroClassStone = MagicianStone,
		GOLD = Gold,
		JEWEL = Gem,
		EliteWarriorHeroClassStone = TankerStone,
		UNIQUE_2 = Catalyst,
		#endregion
	}

	/// <summary>
	/// MonthlyPackage is 0, so an unset package reads as MonthlyPackage. Each package has a
	/// lower-case alias and one upper-case alias. For example, growth and Gem both equal
	/// GrowthPackage (2), a different number from CashShopProductType.Gem (0) and
	/// PackageProductType.Gem (1).
	/// </summary>
	public enum PackageType : int
	{
		MonthlyPackage = 0,
		TranscendPackage = 1,
		GrowthPackage = 2,
		CatalystPackage = 3,

		#region other names of the members above
		// names the client code reads for the members above
		monthly = MonthlyPackage,
		HERO = MonthlyPackage,
		transcend = TranscendPackage,
		SUMMON = TranscendPackage,
		growth = GrowthPackage,
		Gem = GrowthPackage,
		catalyst = CatalystPackage,
		AUTOBATTLE = CatalystPackage,
		#endregion
	}

	/// <summary>
	/// Only Normal (0) and Advanced (1) exist, and every alias is one of those two values.
	/// </summary>
	public enum PassiveSkillType : int
	{
		Normal = 0,
		Advanced = 1,

		#region other names of the members above
		// names the client code reads for the members above
		Standard = Normal,
		Instant = Normal,
		HeroActionHunger = Advanced,
		PartyBuff = Advanced,
		#endregion
	}

	/// <summary>
	/// Apart from Invalid (0), FixRoom (2) is the only member without an alias.
	/// </summary>
	public enum PubEmergencyRequestMissionType : int
	{
		Invalid = 0,
		SpawnInn = 1,
		FixRoom = 2,
		TouchHero = 3,
		TouchTrash = 4,

		#region other names of the members above
		// names the client code reads for the members above
		Defeat = SpawnInn,
		HiddenHero = TouchHero,
		ClearPropClick = TouchTrash,
		#endregion
	}

	public enum PubEmergencyRequestPlayType : int
	{
		Invalid = 0,
		Touch = 1,
		Save = 2,
	}

	/// <summary>
	/// Invalid is 0 here and in PubEmergencyRequestPlayType, so an unset spawn or play type stays
	/// distinct from Random or Touch, which are both 1.
	/// </summary>
	public enum PubEmergencyRequestSpawnType : int
	{
		Invalid = 0,
		Random = 1,
		Object = 2,
	}

	/// <summary>
	/// Invalid is 0 and the mission kinds run 1–18. Blacksmith (8) has six aliases: Evolution,
	/// FunctionUnlock, ItemDisassemble, Reinforce, MODIFY and UseItem. A switch that handles those
	/// actions therefore has one case for the single value 8.
	/// </summary>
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

		// further members the client code reads
		BattleNumber = 16,
		DefeatBoss = 17,
		HeroCreateHero = 18,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		TakeOffEquipment = RemoveItem,
		Evolution = Blacksmith,
		DeclearExploration = Exploration,
		SkillEnhance = Training,
		BattleSpecific = Dungeon,
		UseBed = Bedroom,
		CookingFood = Restaurant,
		FunctionUnlock = Blacksmith,
		CITY = Exploration,
		ActiavateFloor = FloorReinforce,
		ItemDisassemble = Blacksmith,
		MercenaryTrade = ReturnHero,
		Explore = Exploration,
		CHALLENGE = Exploration,
		Reinforce = Blacksmith,
		MY_TEAM_LEVEL_RISING = FloorReinforce,
		SUMMON_SUCCESS = CashShop,
		ExchangeWithMileage = HonorShop,
		InnSpecReinforcement = FloorReinforce,
		PRRMT_USE_HELPITEM = UsePotion,
		LevelGuideMessageClick = Training,
		HeroReinforce = Training,
		ItemMake = Training,
		STAGE = Dungeon,
		MODIFY = Blacksmith,
		ScenarioStageClear = Dungeon,
		Mercenary_Voluteer = ReturnHero,
		UseItem = Blacksmith,
		OrderDishes = Restaurant,
		#endregion
	}

	/// <summary>
	/// Eleven aliases collapse onto two values. Battle, Main and EXPLORATION equal DungeonClear
	/// (1), and the other eight equal InnSuccess (2).
	/// </summary>
	public enum PubRareRequestPlayType : int
	{
		Invalid = 0,
		DungeonClear = 1,
		InnSuccess = 2,

		#region other names of the members above
		// names the client code reads for the members above
		Battle = DungeonClear,
		Main = DungeonClear,
		EXPLORATION = DungeonClear,
		Complicated = InnSuccess,
		DefaultMode = InnSuccess,
		InNPlay = InnSuccess,
		Heroes = InnSuccess,
		TrainingRoomLevelUp = InnSuccess,
		MercenaryBroker = InnSuccess,
		SUMMON = InnSuccess,
		SimpleHunting = InnSuccess,
		#endregion
	}

	/// <summary>
	/// MainScenario (1) and StageClear (2) each have two aliases, while the Unique variants (3 and
	/// 4) have none.
	/// </summary>
	public enum PubRequestAppearType : int
	{
		Invalid = 0,
		MainScenario = 1,
		StageClear = 2,
		UniqueMainScenario = 3,
		UniqueStageClear = 4,

		#region other names of the members above
		// names the client code reads for the members above
		Immediately = MainScenario,
		IMMEDIATE = MainScenario,
		ReachStage = StageClear,
		STAGE = StageClear,
		#endregion
	}

	/// <summary>
	/// Playing (3) has the most aliases, six of them, including EMERGENCYQUEST and EmergencyQuest.
	/// ITEM is an alias of Collecting (1), not of QuestItem (4).
	/// </summary>
	public enum PubRequestType : int
	{
		Invalid = 0,
		Collecting = 1,
		Acting = 2,
		Playing = 3,
		QuestItem = 4,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		MainQuestItem = QuestItem,
		Collection = Collecting,
		HeroCollecting = Collecting,
		ITEM = Collecting,
		ACTING = Acting,
		Exploration = Acting,
		GrowthLevel = Acting,
		AcquireResource = Playing,
		QuestItemRequest = QuestItem,
		EMERGENCYQUEST = Playing,
		EmergencyQuest = Playing,
		EXPLORE = Playing,
		HIGHSCORE = Acting,
		MONSTER = Playing,
		PLAYING = Playing,
		QUESTITEM = QuestItem,
		QUEST_ITEM = QuestItem,
		COLLECTING = Collecting,
		CampaignMissionClear = QuestItem,
		#endregion
	}

	/// <summary>
	/// None is 0, and the four chain categories are 1–4.
	/// </summary>
	public enum SkillChainCategory : int
	{
		None = 0,
		Attack = 1,
		Heal = 2,
		Buff = 3,
		Debuff = 4,
	}

	/// <summary>
	/// NONE is 0, and None is its alias. Circle and AttackArea both equal WhirlWind (4), so this
	/// Circle is a different number from SkillRangeType.Circle, which is 0.
	/// </summary>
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

		// further members the client code reads
		StatChange = 8,

		#region other names of the members above
		// names the client code reads for the members above
		None = NONE,
		Attack = LogicalHitOnTarget,
		Projectile = StraightProjectile,
		AttackArea = WhirlWind,
		Circle = WhirlWind,
		PiercingProjectile = StraightPiercingProjectile,
		#endregion
	}

	/// <summary>
	/// Trailing is 0, the value an unset field holds; Trail and CenterAlignedHitting reuse 0 and 1.
	/// </summary>
	public enum SkillHitEffectType : int
	{
		Trailing = 0,
		FixedCenter = 1,
		FixedOnCollider = 2,

		#region other names of the members above
		// names the client code reads for the members above
		Trail = Trailing,
		CenterAlignedHitting = FixedCenter,
		#endregion
	}

	/// <summary>
	/// Default is 2, not 0, so an unset field reads as Always.
	/// </summary>
	public enum SkillKnockBackType : int
	{
		Always = 0,
		BySize = 1,
		Default = 2,
	}

	/// <summary>
	/// None is 0, and the four move kinds are 1–4 with no aliases.
	/// </summary>
	public enum SkillMoveType : int
	{
		None = 0,
		WHIRLWIND = 1,
		DASH = 2,
		BLINK3 = 3,
		LEAPATTACK = 4,
	}

	/// <summary>
	/// None is 2, after Self and TargetEnemy, so an unset field reads as Self rather than None.
	/// </summary>
	public enum SkillRangeTarget : int
	{
		Self = 0,
		TargetEnemy = 1,
		None = 2,
	}

	/// <summary>
	/// As in SkillRangeTarget, None is 2, so an unset field reads as Circle.
	/// </summary>
	public enum SkillRangeType : int
	{
		Circle = 0,
		Box = 1,
		None = 2,
	}

	/// <summary>
	/// Invalid is 5, followed by Position (6) and SelfArea (7). A bound check such as value &lt;
	/// Invalid accepts Enemy through Self but rejects those two.
	/// </summary>
	public enum SkillTargetType : int
	{
		Enemy = 0,
		EnemyAll = 1,
		Party = 2,
		PartyAll = 3,
		Self = 4,
		Invalid = 5,

		// further members the client code reads
		Position = 6,
		SelfArea = 7,

		#region other names of the members above
		// names the client code reads for the members above
		AttackTargetEnemySingle = Enemy,
		AttackTargetEnemyAll = EnemyAll,
		#endregion
	}

	/// <summary>
	/// Passive (2) has no alias. Basic and BaseAttack equal Base (0), and ForceSkill and Uniqueness
	/// equal Active (1).
	/// </summary>
	public enum SkillType : int
	{
		Base = 0,
		Active = 1,

		// further members the client code reads
		Passive = 2,

		#region other names of the members above
		// names the client code reads for the members above
		BaseAttack = Base,
		Basic = Base,
		ForceSkill = Active,
		Uniqueness = Active,
		#endregion
	}

	/// <summary>
	/// IgnoreBoth (3) is the bitwise OR of IgnoreDamage (1) and IgnoreKnockBackPoint (2). A test
	/// (value &amp; IgnoreDamage) != 0 therefore holds for both IgnoreDamage and IgnoreBoth. The
	/// enum has no Flags attribute.
	/// </summary>
	public enum SuperArmorType : int
	{
		NONE = 0,
		IgnoreDamage = 1,
		IgnoreKnockBackPoint = 2,
		IgnoreBoth = 3,

		#region other names of the members above
		// names the client code reads for the members above
		Defence = IgnoreDamage,
		Deflect = IgnoreKnockBackPoint,
		Both = IgnoreBoth,
		#endregion
	}

}

namespace Inn.Network.API.Definitions.Spec.Battle.Stage
{
	/// <summary>
	/// Invalid (0) marks an unset reward. Scroll is an alias of Gold (1), and Exp and EXP are
	/// aliases of HeroExp (2).
	/// </summary>
	public enum GuerrillaRewardType : int
	{
		Invalid = 0,
		Gold = 1,
		HeroExp = 2,

		#region other names of the members above
		// names the client code reads for the members above
		GOLD = Gold,
		Scroll = Gold,
		Exp = HeroExp,
		EXP = HeroExp,
		#endregion
	}

}

namespace Inn.Network.API.Definitions.Types
{
	/// <summary>
	/// None is 0, and Melee and Ranged are 1 and 2.
	/// </summary>
	public enum ActorAttackType : int
	{
		None = 0,
		Melee = 1,
		Ranged = 2,
	}

	/// <summary>
	/// Friend is 0, so a default actor reads as Friend and also under aliases such as Ally, Hero
	/// and Player. Normal is an alias of Enemy (1), and Neutral and event_ are aliases of NPC (2).
	/// UNIDENTIFIED_HERO (8) follows QuestHero and has no alias.
	/// </summary>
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

		// further members the client code reads
		UNIDENTIFIED_HERO = 8,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Entering = NPC,
		Foe_Citizen = Citizen,
		Ally = Friend,
		Neutral = NPC,
		Party = Friend,
		FRIEND = Friend,
		Hero = Friend,
		ENEMY = Enemy,
		enemy = Enemy,
		Friendly = Friend,
		Foe = Enemy,
		Monster = Enemy,
		InnMonster = Enemy,
		Foe_Enemy = Enemy,
		Foe_Npc = NPC,
		Foe_Friend = Friend,
		Foe_Noblesse = Noblesse,
		event_ = NPC,
		Normal = Enemy,
		Player = Friend,
		#endregion
	}

	/// <summary>
	/// The values rise in size order, so a test such as size &gt;= Large covers Large and Huge.
	/// </summary>
	public enum ActorSize : int
	{
		Small = 0,
		Medium = 1,
		Large = 2,
		Huge = 3,
	}

	/// <summary>
	/// None is 3, the last value, so a default ActorType is Hero.
	/// </summary>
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

	/// <summary>
	/// GoldMine is 0, so an unset basement reads as GoldMine; the values run 0–4 with no aliases.
	/// </summary>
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

	/// <summary>
	/// Gold is 0 and None is 12, so an unset cost reads as Gold. Item (13) and Mail (14) come after
	/// None. ITEM is an alias of Cash (5), not of Item (13). SPECIALTICKET and HonorPoint equal
	/// Mileage (2), and MasterRune, CT_CR and JEWEL equal Gem (1).
	/// </summary>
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

		// further members the client code reads
		Item = 13,
		Mail = 14,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		GEM = Gem,
		Money = Gold,
		CG = Gold,
		HeroStamina = Stamina,
		JEWEL = Gem,
		MILEAGE = Mileage,
		HonorPoint = Mileage,
		FREE = FreePurchase,
		SPECIALTICKET = Mileage,
		gold = Gold,
		GOLD = Gold,
		MasterRune = Gem,
		CT_CR = Gem,
		Jewel = Gem,
		HEART = Stamina,
		Equip = Equipment,
		HONORHERO = Hero,
		STAMINA = Stamina,
		ActingPower = Stamina,
		FreeProduct = FreePurchase,
		ITEM = Cash,
		#endregion
	}

	/// <summary>
	/// The names and values match AttributeType member for member.
	/// </summary>
	public enum DungeonAttributeType : int
	{
		None = 0,
		Fire = 1,
		Water = 2,
		Tree = 3,
		Dark = 4,
		Light = 5,
	}

	/// <summary>
	/// Invalid is 12, with LuckValueBased (13) after it. DefenseValueBased and PhysicalDefence both
	/// equal PhysicalAC (4), and Rarity equals Grade (0).
	/// </summary>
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

		// further members the client code reads
		LuckValueBased = 13,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Rarity = Grade,
		PhysicalDefence = PhysicalAC,
		DefenseValueBased = PhysicalAC,
		AttackValueBased = PhysicalAtk,
		MagicalDefence = MagicalAC,
		EvasionValueBased = Evade,
		SubType = Type,
		MagicalAttack = MagicalAtk,
		HpValueBased = HP,
		PhysicalAttack = PhysicalAtk,
		CriticalValueBased = Critical,
		#endregion
	}

	/// <summary>
	/// PeddlerBuyPrice is 0, and no member stands for none.
	/// </summary>
	public enum FloorBonusType : int
	{
		PeddlerBuyPrice = 0,
		ExploreItemEvent = 1,
		MercenaryBrokerReward = 2,
		ItemModificationMaxOption = 3,
		HeroEvolutionPassiveSkillGainValue = 4,
	}

	/// <summary>
	/// None is 0, and the fourteen enhance kinds run 1–14 with no gaps.
	/// </summary>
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

	/// <summary>
	/// None is 17, so a default value reads as AlchemyAllGrade (0). BlackSUnlockPossibility (18)
	/// comes after None, and its alias Equip is the only alias whose value lies past None.
	/// </summary>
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

		// further members the client code reads
		BlackSUnlockPossibility = 18,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Friend = FriendsAddLimit,
		DefASpeedVal = BuffAbilityDefense,
		Item = CookRecipe,
		PubRequestGem = SubQuestRewardGem,
		TrainingExp = TrainingGainExp,
		AlchemyMenuOpenCount = AlchemyRecipe,
		ChangeModelVal = BuffAbilityAttack,
		PubRequestSP = SubQuestRewardStamina,
		RestaurantMenuOpenCount = CookRecipe,
		AddFriendsLimit = FriendsAddLimit,
		BedroomEffect = BuffAbilityAttackAndDefense,
		FloorReinforce = FloorUpgradeLimit,
		PubRequestGold = SubQuestRewardGold,
		PubRequest = MaxSubQuestCount,
		Equip = BlackSUnlockPossibility,
		AlchemyGridCount = AlchemyRecipe,
		FloorReinforceLevelLimit = FloorUpgradeLimit,
		PubRequestHonorPoint = SubQuestRewardHonor,
		TrainingRoom = TrainingGainExp,
		TrainingRoomHero = TrainingHeroCount,
		PubRequestCount = MaxSubQuestCount,
		#endregion
	}

	/// <summary>
	/// WALK_L_01 is 0, so an unset sound type reads as that member.
	/// </summary>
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

	/// <summary>
	/// GradeN has the value N−1, so Grade5 is 4. COUNT (9) is the number of members from Grade1 to
	/// Grade9, so a loop from 0 while i &lt; COUNT visits exactly those. Random (10), Invalid (11)
	/// and Grade0 (12) lie past COUNT, which makes Grade0 the largest grade value, not the
	/// smallest.
	/// </summary>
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

		// further members the client code reads
		Grade0 = 12,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		UNIQUE = Grade5,
		PRECIOUS = Grade4,
		SuperS = Grade5,
		Rare = Grade2,
		NormalA = Grade3,
		GradeNone = Invalid,
		NormalB = Grade2,
		/// <summary>
		/// Max is 11, the same as Invalid, not COUNT.
		/// </summary>
		Max = Invalid,
		Honor = Grade3,
		PERFECT = Grade3,
		Normal = Grade1,
		NORMAL = Grade1,
		NormalS = Grade4,
		NormalC = Grade1,
		#endregion
	}

	/// <summary>
	/// None is 5, and the five masteries run 0–4 as Alchemy, Blacksmith, Cook, Build, Exploration.
	/// MercenaryConditionType orders its Mastery members differently (Build 0 through Alchemy 4),
	/// so a number cannot be copied between the two.
	/// </summary>
	public enum HeroMasteryType : int
	{
		Alchemy = 0,
		Blacksmith = 1,
		Cook = 2,
		Build = 3,
		Exploration = 4,
		None = 5,

		#region other names of the members above
		// names the client code reads for the members above
		MASTERY_ALCHEMY = Alchemy,
		MASTERY_BLACKSMITH = Blacksmith,
		MASTERY_COOK = Cook,
		MASTERY_CONISIDER = Build,
		MASTERY_EXPLORATION = Exploration,
		#endregion
	}

	/// <summary>
	/// Invalid is 17, and Rarity through Next (18–22) follow it. Rarity is its own value here,
	/// while in EquipSortingType and MiscSortingType it is an alias of Grade.
	/// </summary>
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

		// further members the client code reads
		Rarity = 18,
		Critical = 19,
		Hit = 20,
		Evasion = 21,
		Next = 22,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		MagicalAttack = MagicalAtk,
		PAR = PhysicalAtk,
		BuildPoint = MasteryBuild,
		DoNothing = ActionType,
		MAR = MagicalAtk,
		Evolution = EvolutionLevel,
		PhysicalAttack = PhysicalAtk,
		Attack = PhysicalAtk,
		Magic = MagicalAtk,
		PhysicalDefence = PhysicalAC,
		CookPoint = MasteryCook,
		Type = Class,
		Resist = MagicalAC,
		Armor = PhysicalAC,
		AlchemyPoint = MasteryAlchemy,
		MagicalDefence = MagicalAC,
		BlacksmithPoint = MasteryBlacksmith,
		ExplorationPoint = MasteryExploration,
		#endregion
	}

	/// <summary>
	/// Only Invalid, Physical and Magical exist, and every alias is 1 or 2. Dealer here is 1 and
	/// Tanker is 2, while ClassType.Dealer is 2 and ClassType.Tanker is 3, so these names must not
	/// be cast across the two enums.
	/// </summary>
	public enum HeroType : int
	{
		Invalid = 0,
		Physical = 1,
		Magical = 2,

		#region other names of the members above
		// names the client code reads for the members above
		Normal = Physical,
		Physchics = Physical,
		HeroTypePhysical = Physical,
		ATT = Physical,
		Dealer = Physical,
		Archer = Physical,
		PLAYER = Physical,
		MAGIC = Magical,
		Magic = Magical,
		Mage = Magical,
		HeroTypeMagic = Magical,
		MAT = Magical,
		Wizard = Magical,
		Tanker = Magical,
		PET = Magical,
		#endregion
	}

	/// <summary>
	/// None is 0, and the four call-for kinds are 1–4.
	/// </summary>
	public enum InterruptType : int
	{
		None = 0,
		CallForDungeon = 1,
		CallForBlacksmith = 2,
		CallForRestaurant = 3,
		CallForTraining = 4,
	}

	/// <summary>
	/// Hero is 0. Consumable is an alias of Miscellaneous (2), not of Equipment.
	/// </summary>
	public enum InventoryType : int
	{
		Hero = 0,
		Equipment = 1,
		Miscellaneous = 2,

		#region other names of the members above
		// names the client code reads for the members above
		HERO = Hero,
		ARMY = Hero,
		Equip = Equipment,
		EQUIP = Equipment,
		EquipItem = Equipment,
		Misc = Miscellaneous,
		MiscItem = Miscellaneous,
		Consumable = Miscellaneous,
		ConsumablesInventory = Miscellaneous,
		#endregion
	}

	/// <summary>
	/// Invalid is 0 and GradeN equals N, so Grade3 is 3, unlike HeroGrade and Rarity, where Grade3
	/// is 2. The letter aliases step down the alphabet as the grade rises: G is Grade1, C is
	/// Grade5, and both B and SR are Grade6.
	/// </summary>
	public enum ItemInnerGrade : int
	{
		Invalid = 0,
		Grade1 = 1,
		Grade2 = 2,
		Grade3 = 3,
		Grade4 = 4,
		Grade5 = 5,
		Grade6 = 6,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Maximum = Grade6,
		Normal = Grade1,
		B = Grade6,
		G = Grade1,
		SR = Grade6,
		None = Invalid,
		F = Grade2,
		C = Grade5,
		D = Grade4,
		E = Grade3,
		#endregion
	}

	/// <summary>
	/// Invalid is 23, with Accuracy, heroOptionPower and ItemGrade (24–26) after it. Attack (0) and
	/// PhysicalAtk (13) are separate values, as are Defence (1) and PhysicalAC (14). PhysicalAttack
	/// is an alias of PhysicalAtk, not of Attack.
	/// </summary>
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

		// further members the client code reads
		Accuracy = 24,
		heroOptionPower = 25,
		ItemGrade = 26,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Evade = Dodge,
		MagicalAttack = MagicalAtk,
		PhysicalDefence = PhysicalAC,
		PhysicalAttack = PhysicalAtk,
		Crit = Critical,
		MagicalDefence = MagicalAC,
		CritRateBonus = CriticalRatio,
		#endregion
	}

	/// <summary>
	/// English is 0, so an unset language reads as English. ES, FR, RU, Ger and Kakao (5–9) have no
	/// aliases.
	/// </summary>
	public enum LanguageType : int
	{
		English = 0,
		Korean = 1,
		Chinese = 2,
		Japanese = 3,
		Indonesian = 4,

		// further members the client code reads
		ES = 5,
		FR = 6,
		RU = 7,
		Ger = 8,
		Kakao = 9,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		Jpn = Japanese,
		LanguageTypeKorean = Korean,
		LanguageTypeChinese = Chinese,
		Eng = English,
		China = Chinese,
		KO = Korean,
		KR = Korean,
		EN = English,
		Cht = Chinese,
		KOREAN = Korean,
		Kor = Korean,
		Indonesia = Indonesian,
		KoreanStyle = Korean,
		JAPANESE = Japanese,
		CHINESE = Chinese,
		LanguageTypeJapanese = Japanese,
		ENGLISH = English,
		LanguageTypeIndonesian = Indonesian,
		INDONESIAN = Indonesian,
		LanguageTypeEnglish = English,
		#endregion
	}

	/// <summary>
	/// Inn is 0, and each group has one prefixed alias with the same value.
	/// </summary>
	public enum LevelActorGroupType : int
	{
		Inn = 0,
		FloorDungeon = 1,
		LargeDungeon = 2,

		#region other names of the members above
		// names the client code reads for the members above
		LevelActorGroup_InnGroup = Inn,
		LevelActorGroup_Adventure = FloorDungeon,
		LevelActorGroup_Battle = LargeDungeon,
		#endregion
	}

	/// <summary>
	/// COUNT is 1, one past the only other member.
	/// </summary>
	public enum LevelEffectSoundType : int
	{
		NONE_YET = 0,
		COUNT = 1,
	}

	/// <summary>
	/// COUNT (9) equals the number of members from Door to FusionR, 0–8. Normal and EventStatic are
	/// aliases of Door (0).
	/// </summary>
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

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		EventStatic = Door,
		FeatureHeroInnBagru = SleepL,
		GENUINE_FUSION = GenuineFusion,
		Furniture_Sit = Sit,
		Normal = Door,
		FUSION_RIGHT = FusionR,
		FUSION_LEFT = FusionL,
		DOOR = Door,
		FUSION_MAIN = Fusion,
		BedL = SleepL,
		BedR = SleepR,
		#endregion
	}

	/// <summary>
	/// None is 14, and BASEMENT through Event (15–26) follow it. LastLevel is 25, yet Event (26) is
	/// larger. Inn, INN, Tavern, MainRoom, Inn_LivingRoom and StandEmployee all equal InnOwnerRoom
	/// (5), and Alchemy, Laboratory, ALCHEMYROOM and ALCHEMY_ROOM equal Shop (6).
	/// </summary>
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

		// further members the client code reads
		BASEMENT = 15,
		DUNGEON_SECTION = 16,
		DUNGEON_SHOP = 17,
		PVE = 18,
		PLANTATION = 19,
		CARPENTRY = 20,
		FLOORREINFORCE = 21,
		LIBRARY = 22,
		Plaza = 23,
		Forest = 24,
		LastLevel = 25,
		Event = 26,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		BedRoom = Bedroom,
		Inn = InnOwnerRoom,
		ALCHEMY_ROOM = Shop,
		MainRoom = InnOwnerRoom,
		FusionRoom = TrainingRoom,
		Arena = PvP,
		Inn_LivingRoom = InnOwnerRoom,
		INN = InnOwnerRoom,
		ALCHEMYROOM = Shop,
		SummonersKitchen = Pub,
		TrainningRoom = TrainingRoom,
		Laboratory = Shop,
		HeadHunt = Bedroom,
		BEDROOM = Bedroom,
		RESTAURANT = Restaurant,
		FoodMarket = Restaurant,
		Training = TrainingRoom,
		Inn_Pub = Pub,
		DungeonInn = FloorDungeon,
		Castle_Training_Room = TrainingRoom,
		Alchemy = Shop,
		PUB = Pub,
		GAME_ROOM = GameRoom,
		BlacksmithInn = Blacksmith,
		Dungeon = ModuleDungeon,
		LOBBY = Lobby,
		Tavern = InnOwnerRoom,
		Cooking = Restaurant,
		BlackSmith = Blacksmith,
		StandEmployee = InnOwnerRoom,
		Quest = Pub,
		BlacksmithRoom = Blacksmith,
		Deco = Decoration,
		HeroGym = TrainingRoom,
		BLACKSMITH = Blacksmith,
		AccountLevel = Lobby,
		TRAINING_ROOM = TrainingRoom,
		#endregion
	}

	/// <summary>
	/// Invalid is 0. The Take names equal the Issue values 1–4, and FriendRequest (5) has no alias.
	/// </summary>
	public enum MailActionTypes : int
	{
		Invalid = 0,
		IssueMoney = 1,
		IssueEquipmentItemAction = 2,
		IssueMiscItemAction = 3,
		IssueHeroAction = 4,
		FriendRequest = 5,

		#region other names of the members above
		// names the client code reads for the members above
		TakeMoney = IssueMoney,
		TakeEquipItem = IssueEquipmentItemAction,
		TakeMiscItem = IssueMiscItemAction,
		TakeHero = IssueHeroAction,
		#endregion
	}

	/// <summary>
	/// DEV, GOOGLE and APPLE hold 0–2, the same values as in PlatformTypes, and SNSTypes also uses
	/// 1 and 2 for GOOGLE and APPLE.
	/// </summary>
	public enum MarketTypes : int
	{
		DEV = 0,
		GOOGLE = 1,
		APPLE = 2,
	}

	/// <summary>
	/// All is 21 and None is 22, so an unset condition reads as MasteryBuild (0). Members 23–34
	/// come after None. DoNotCare is an alias of All, and Level, Level_ArenaScore and
	/// TradeByLevelAbove all equal HeroMinLevel (20).
	/// </summary>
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

		// further members the client code reads
		GrowthRankEarlyAbove = 23,
		GrowthRankMidAbove = 24,
		GrowthRankLateAbove = 25,
		ConditionEvilAbove = 26,
		ConditionGoodAbove = 27,
		ConditionLawfulAbove = 28,
		STRAbove = 29,
		AGIAbove = 30,
		VITAbove = 31,
		INTAbove = 32,
		PriestType = 33,
		RegendaryRequirement = 34,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		MaleGender = SexMale,
		FemaleHero = SexFemale,
		HPAbove = StatHP,
		ArcherJob = ClassArcher,
		FemaleGender = SexFemale,
		WizardJob = ClassMagician,
		WarriorJob = ClassDealer,
		HonorRequirement = HonorMaxLevel,
		ArcaneDefence = StatMagicalAC,
		Attack = StatSumAtk,
		KnightJob = ClassTanker,
		AlchemistClass = MasteryAlchemy,
		Accuracy = StatHit,
		MageType = ClassMagician,
		CookClass = MasteryCook,
		MaxHP = StatHP,
		AgilityPoint = StatDodge,
		ClericType = ClassSupporter,
		TradeByLevelAbove = HeroMinLevel,
		DoNotCare = All,
		Level = HeroMinLevel,
		Level_ArenaScore = HeroMinLevel,
		ArcherType = ClassArcher,
		PhysicalDefence = StatPhysicalAC,
		ExploreClass = MasteryExploration,
		BlacksmithClass = MasteryBlacksmith,
		ClericJob = ClassSupporter,
		MaleHero = SexMale,
		BuildClass = MasteryBuild,
		FighterType = ClassDealer,
		#endregion
	}

	/// <summary>
	/// Type is 0 and Invalid is 3; SubType and Rarity reuse 0 and 1.
	/// </summary>
	public enum MiscSortingType : int
	{
		Type = 0,
		Grade = 1,
		Quest = 2,
		Invalid = 3,

		#region other names of the members above
		// names the client code reads for the members above
		SubType = Type,
		Rarity = Grade,
		#endregion
	}

	/// <summary>
	/// Invalid is 0. Gem is 1 in both this enum and CostType, but Gold is 2 here and 0 there, and
	/// Mileage is 3 here and 2 there, so the two enums must not be cast into each other.
	/// </summary>
	public enum MoneyTypes : int
	{
		Invalid = 0,
		Gem = 1,
		Gold = 2,
		Mileage = 3,
		Stamina = 4,
		FriendshipPoint = 5,

		#region other names of the members above
		// names the client code reads for the members above
		CompensationMileage = Mileage,
		FriendShipPoint = FriendshipPoint,
		#endregion
	}

	/// <summary>
	/// MAX (33) equals the number of members from PhysicalAtk to Exploration_AddItem (0–32), so an
	/// array of length (int)MAX has one slot for each of them. Invalid (34) and every member from
	/// STR (35) to SortItemEquipLuckForAll (63) fall outside that range. Max is an alias of MAX,
	/// and Accuracy, HitChance and HitRate are aliases of Hit (3).
	/// </summary>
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

		// further members the client code reads
		STR = 35,
		AGI = 36,
		VIT = 37,
		INT = 38,
		GrowthRank_Early = 39,
		GrowthRank_Mid = 40,
		GrowthRank_Late = 41,
		Condition_Evil = 42,
		Condition_Good = 43,
		Condition_Lawful = 44,
		BattlePower = 45,
		UseSkill = 46,
		AdDeckPoint = 47,
		PAR = 48,
		MAR = 49,
		DamageByAttacker = 50,
		DamageFromAttacker = 51,
		FinalDamageByAttacker = 52,
		FinalDamageFromAttacker = 53,
		DamageByCoercionRateByAttacker = 54,
		TargetCount = 55,
		SpeedRaiseRate = 56,
		HealRateMpGaugeValue = 57,
		FixedDot = 58,
		Speed = 59,
		SkillAtk = 60,
		SkillAtkRate = 61,
		CDR = 62,
		SortItemEquipLuckForAll = 63,

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		ParamParry = Block,
		ParamAttack = SumAtk,
		ParamDrainLife = DrainLife,
		Attack = PhysicalAtk,
		EvadeRate = Dodge,
		Accuracy = Hit,
		AttackPower = PhysicalAtk,
		PDF = PhysicalAC,
		HeroBuildPoint = BuildPoint,
		PhysicAtk = PhysicalAtk,
		Mana = ManaMax,
		ResistPower = MagicalAtk,
		ParamDefense = SumAC,
		HpMax = HP,
		HeroBPAccuracy = Hit,
		ParamAccuracy = Hit,
		HeroBPBombCriDamage = CriticalDmg,
		HeroBPArcherAttack = PhysicalAtk,
		PhysicalDefence = PhysicalAC,
		BlockReduceDamage = BlockDmg,
		MDF = MagicalAC,
		MagicalDefence = MagicalAC,
		HeroBPHealthPoint = HP,
		HPMax = HP,
		HeroBPCritical = Critical,
		HeroAlchemyPoint = AlchemyPoint,
		/// <summary>
		/// AP is an alias of HP (2), while BP further down is an alias of PhysicalAtk (0).
		/// </summary>
		AP = HP,
		DealingPower = PhysicalAtk,
		HPDrain = DrainLife,
		Max = MAX,
		MagicDefense = MagicalAC,
		FixedHeal = Regeneration,
		ReflectDamageRatio = ReflectDamage,
		MagicalDef = MagicalAC,
		BlockChance = Block,
		HeroBPManaGain = ManaGain,
		HitChance = Hit,
		CriticalDamage = CriticalDmg,
		HeroBPBlockReduce = BlockDmg,
		ParamPhysicalAttack = PhysicalAtk,
		Cook = CookPoint,
		DEF = PhysicalAC,
		HeroBPMana = ManaMax,
		__INVALID__ = Invalid,
		Heal = Regeneration,
		HeroExplorationPoint = ExplorationPoint,
		ParamEvasion = Dodge,
		Resist = MagicalAC,
		ParamFindCount = Exploration_AddItem,
		MagicalAttack = MagicalAtk,
		ParamMaxHP = HP,
		PhysicalAttack = PhysicalAtk,
		CriticalRate = Critical,
		ATK = PhysicalAtk,
		HeroBPArcherDef = PhysicalAC,
		ParamUnknown = Invalid,
		Magic = MagicalAtk,
		ParamMagicalDefense = MagicalAC,
		CriticalDamageRatio = CriticalDmg,
		ParamHeroExp = Exploration_HeroExp,
		Evade = Dodge,
		BP = PhysicalAtk,
		Evasion = Dodge,
		HeroBPAttack = PhysicalAtk,
		DurabilityPower = PhysicalAC,
		HeroBPWizardDef = MagicalAC,
		Blacksmith = BlacksmithPoint,
		ParamMaxMana = ManaMax,
		CriticalRateBonus = Critical,
		DotHPRatio = DeBuffDamageRatio,
		HeroBPDodge = Dodge,
		HeroBPBlockRate = Block,
		HeroCookPoint = CookPoint,
		Defence = PhysicalAC,
		CriticalDMG = CriticalDmg,
		HeroBPWizardAttack = MagicalAtk,
		ParamCriticalRate = Critical,
		CriticalDmgBonus = CriticalDmg,
		HitRateBonus = Hit,
		MaxHp = HP,
		CriticalChance = Critical,
		Alchemy = AlchemyPoint,
		Build = BuildPoint,
		PhysicalDef = PhysicalAC,
		Defense = PhysicalAC,
		ParamCriticalDamageRate = CriticalDmg,
		ReduceDamage = BlockDmg,
		SortItemEquipDefenceForAll = PhysicalAC,
		SortItemEquipCriticalForAll = Critical,
		Drain = DrainLife,
		SortItemEquipAttackForAll = PhysicalAtk,
		SortItemEquipEvasionForAll = Dodge,
		PP = MagicalAtk,
		Exploration = ExplorationPoint,
		ParamPhysicalDefense = PhysicalAC,
		MaxHP = HP,
		Hero_blacksmith_point = BlacksmithPoint,
		HeroBlacksmithPoint = BlacksmithPoint,
		HitRate = Hit,
		Armor = PhysicalAC,
		ParamMagicalAttack = MagicalAtk,
		DodgeChance = Dodge,
		MagicAttack = MagicalAtk,
		SortItemEquipHpForAll = HP,
		ParamManaRegen = ManaGain,
		BlockDmgReduction = BlockDmg,
		MAK = MagicalAtk,
		#endregion
	}

	/// <summary>
	/// Invalid is 0. Daily is an alias of WeeklyDungeon (2), and Pvp (5) and Exploration (6) have
	/// no aliases.
	/// </summary>
	public enum PartyType : int
	{
		Invalid = 0,
		ScenarioDungeon = 1,
		WeeklyDungeon = 2,
		GuerrillaDungeon = 3,
		AdventDungeon = 4,
		Pvp = 5,
		Exploration = 6,

		#region other names of the members above
		// names the client code reads for the members above
		Scenario = ScenarioDungeon,
		DungeonRun = ScenarioDungeon,
		Party = ScenarioDungeon,
		Weekly = WeeklyDungeon,
		Daily = WeeklyDungeon,
		Guerrilla = GuerrillaDungeon,
		GUERRILLA = GuerrillaDungeon,
		ADVENT = AdventDungeon,
		Adventure = AdventDungeon,
		#endregion
	}

	/// <summary>
	/// F is 0 and S is 5, and the values rise F, D, C, B, A, S, so comparing grades by value orders
	/// them.
	/// </summary>
	public enum PassiveSkillGrade : int
	{
		F = 0,
		D = 1,
		C = 2,
		B = 3,
		A = 4,
		S = 5,
	}

	/// <summary>
	/// Normal is 0, so an unset price type reads as Normal.
	/// </summary>
	public enum PeddlerSellingPriceType : int
	{
		Normal = 0,
		Expensive = 1,
		Overcharging = 2,
	}

	/// <summary>
	/// Test and Local equal DEV (0), and the mixed-case names repeat GOOGLE, APPLE and FACEBOOK, so
	/// only the four values 0–3 exist.
	/// </summary>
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

		#region other names of the members above
		// names the client code reads for the members above
		GooglePlayStore = GOOGLE,
		AND_In = GOOGLE,
		AppStore = APPLE,
		IOS_In = APPLE,
		#endregion
	}

	/// <summary>
	/// Equipment is an alias of Accessory (2) alone, not a group of the three equipment values, and
	/// Consumable equals LifeConsumable (3).
	/// </summary>
	public enum ProductType : int
	{
		Weapon = 0,
		Armor = 1,
		Accessory = 2,
		LifeConsumable = 3,
		CombatConsumable = 4,

		#region other names of the members above
		// names the client code reads for the members above
		Equipment = Accessory,
		Consumable = LifeConsumable,
		Battle_Consumable = CombatConsumable,
		#endregion
	}

	public enum PropEffectSoundType : int
	{
		FIRST_APPEAR_01 = 0,
		COUNT = 1,
	}

	/// <summary>
	/// Last is 0, the same as Rank, not Percentage.
	/// </summary>
	public enum RankingRewardDataRankType : int
	{
		Rank = 0,
		Percentage = 1,
		Last = Rank,

		#region other names of the members above
		// names the client code reads for the members above
		EXACT = Rank,
		RankingRawData = Rank,
		#endregion
	}

	/// <summary>
	/// As in HeroGrade, GradeN is N−1 and COUNT is 9, and shared aliases such as PERFECT and UNIQUE
	/// sit on the same members. The letter names sit on the same GradeN members as in
	/// ItemInnerGrade, but one lower in value: Rarity.C is 4 while ItemInnerGrade.C is 5. There is
	/// no invalid member, so a default Rarity is Grade1.
	/// </summary>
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

		#region other names of the members above
		// names the client code reads; this order keeps ToString() giving the names above
		D = Grade4,
		R1 = Grade1,
		Legend = Grade4,
		PRECIOUS = Grade4,
		Epic = Grade3,
		S = Grade5,
		R2 = Grade2,
		Legendary = Grade4,
		R3 = Grade3,
		Rare = Grade2,
		F = Grade2,
		G = Grade1,
		Transcendent = Grade5,
		R4 = Grade4,
		BRARITY_MAX = Grade9,
		Unique = Grade5,
		C = Grade5,
		E = Grade3,
		PERFECT = Grade3,
		UNIQUE = Grade5,
		Normal = Grade1,
		R5 = Grade5,
		#endregion
	}

	/// <summary>
	/// ScenarioDungeon is 0 here but 1 in PartyType, so the dungeon names are one lower than in
	/// PartyType and the two enums do not cast by name.
	/// </summary>
	public enum RetryDungeonType : int
	{
		ScenarioDungeon = 0,
		WeeklyDungeon = 1,
		GuerrillaDungeon = 2,
		Arena = 3,
		HonorArena = 4,

		#region other names of the members above
		// names the client code reads for the members above
		Scenario = ScenarioDungeon,
		Weekly = WeeklyDungeon,
		Guerrilla = GuerrillaDungeon,
		#endregion
	}

	/// <summary>
	/// Equipment is 0 and no member stands for none, so an unset reward reads as Equipment.
	/// </summary>
	public enum RewardType : int
	{
		Equipment = 0,
		Gem = 1,
		Gold = 2,
		Hero = 3,
		HonorPoint = 4,
		Stamina = 5,
	}

	/// <summary>
	/// NONE is 0 where PlatformTypes has DEV. GOOGLE, APPLE and FACEBOOK hold 1–3 in both enums,
	/// and NAVER (4) exists only here.
	/// </summary>
	public enum SNSTypes : int
	{
		NONE = 0,
		GOOGLE = 1,
		APPLE = 2,
		FACEBOOK = 3,
		NAVER = 4,
	}

}
