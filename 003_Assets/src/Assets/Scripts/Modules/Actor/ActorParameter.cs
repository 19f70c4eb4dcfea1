/*
 * Computes a hero's combat and work stats from its HeroData by combining level-scaled base values
 * from the hero spec, a reinforce bonus, equipped item values, passive skills, a bedroom buff and
 * two per-stat buff tables. The tables start at 0 (flat) and 1 (multiplier) and are changed by
 * SetFormationBuff, SetPartyBuffPassiveSkillValue, SetItemBuff, AddBuffSpecValue and
 * MulBuffSpecValue; none of these resets them, so InitBuffs must run before buffs are applied
 * again or they are counted twice. Stat getters recompute from all sources on each call and cache
 * nothing. BattlePower feeds several of these getters into a single integer score.
 */
using System;
using System.Collections.Generic;
public class ActorParameter
{
	/// <summary>
	/// Source of every base value, level, equipment list and passive skill read here; it is also
	/// compared against party members in SetPartyBuffPassiveSkillValue.
	/// </summary>
	private HeroData heroData;

	/// <summary>
	/// Stored as given, with no clamping against MaxHP.
	/// </summary>
	private int currentHP;

	/// <summary>
	/// Flat bonuses per ParamType. Each is added to the stat before the multiplier is applied, and
	/// each starts at 0.
	/// </summary>
	private Dictionary<Inn.Network.API.Definitions.Types.ParamType, float> addBuffs = new Dictionary<Inn.Network.API.Definitions.Types.ParamType, float>();

	/// <summary>
	/// Multiplier terms per ParamType, starting at 1. Buffs are summed into the term rather than
	/// multiplied together, so +0.1 and +0.05 give 1.15, not 1.155.
	/// </summary>
	private Dictionary<Inn.Network.API.Definitions.Types.ParamType, float> mulBuffs = new Dictionary<Inn.Network.API.Definitions.Types.ParamType, float>();

	public int CurHP
	{
		get
		{
			return currentHP;
		}
		set
		{
			currentHP = value;
		}
	}

	/// <summary>
	/// Level cap passed to CommonCalculator.StatGrowthFactor, so an NPC and a hero at the same
	/// level get different growth factors from the same spec.
	/// </summary>
	private int MaxLevel
	{
		get
		{
			if (heroData.HeroSpec.ActorType == Inn.Network.API.Definitions.Types.ActorType.NPC)
			{
				return 220;
			}
			else
			{
				return 100;
			}
		}
	}

	/// <summary>
	/// Both tables are seeded here, so every getter can index any ParamType from 0 to 32 right
	/// after construction.
	/// </summary>
	public ActorParameter(HeroData hero)
	{
		heroData = hero;
		InitAddBuffs();
		InitMulBuffs();
	}

	/// <summary>
	/// Returns both tables to their neutral state (flat 0, multiplier 1). Call this before
	/// reapplying formation, party, item or battle buffs, because those methods only add on top of
	/// what is already there.
	/// </summary>
	public void InitBuffs()
	{
		InitAddBuffs();
		InitMulBuffs();
	}

	private void InitAddBuffs()
	{
		// Clear is needed because Dictionary.Add throws on a key that already exists, which would
		// happen on any second call.
		addBuffs.Clear();
		// Only numeric values 0 through 32 are seeded; indexing a ParamType outside that range
		// throws KeyNotFoundException in every getter and buff method.
		for (int i = 0; i < 33; i++)
		{
			addBuffs.Add((Inn.Network.API.Definitions.Types.ParamType)i, 0f);
		}
	}

	private void InitMulBuffs()
	{
		mulBuffs.Clear();
		// Same 0 to 32 key range as the flat table, but seeded with 1 so that a stat with no buffs
		// is multiplied by exactly 1.
		for (int i = 0; i < 33; i++)
		{
			mulBuffs.Add((Inn.Network.API.Definitions.Types.ParamType)i, 1f);
		}
	}

	/// <summary>
	/// For each passive skill in the formation, looks up the spec at the formation's level. The six
	/// core stats go into the multiplier table and the seven remaining stats go into the flat
	/// table. Calling this twice without InitBuffs doubles the bonus.
	/// </summary>
	public void SetFormationBuff(Inn.Network.API.Definitions.Spec.FormationSpec formSpec)
	{
		for (int i = 0; i < formSpec.PassiveSkillIDs.Count; i++)
		{
			// A null spec from this lookup is not guarded here, unlike SetItemBuff, so the next
			// line would throw NullReferenceException.
			Inn.Network.API.Definitions.Spec.PassiveSkillSpec specByIdAndLevel = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(formSpec.PassiveSkillIDs[i], formSpec.Lv);
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.HPMax] += specByIdAndLevel.MaxHP;
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk] += specByIdAndLevel.Attack;
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalDef] += specByIdAndLevel.Defense;
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalAtk] += specByIdAndLevel.M_Attack;
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalDef] += specByIdAndLevel.M_Defense;
			mulBuffs[Inn.Network.API.Definitions.Types.ParamType.ManaGain] += specByIdAndLevel.CreateMana;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.HPDrain] += specByIdAndLevel.DrainLife;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalChance] += specByIdAndLevel.CriticalRatio;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus] += specByIdAndLevel.CriticalDamageRatio;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.DodgeChance] += specByIdAndLevel.EvadeChance;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockChance] += specByIdAndLevel.BlockChance;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.HitChance] += specByIdAndLevel.Accuracy;
			addBuffs[Inn.Network.API.Definitions.Types.ParamType.ManaMax] += specByIdAndLevel.MaxMana;
		}
	}

	public void SetPartyBuffPassiveSkillValue(List<HeroData> heroes)
	{
		// Adds party-wide buffs from teammates. A PartyBuff skill whose second target is the party
		// raises the multiplier for its SecondParameter. The hero itself is skipped by the !=
		// check, because AddPassiveSkillValue already counts its own party buff.
		for (int i = 0; i < heroes.Count; i++)
		{
			List<Inn.Network.API.Definitions.Spec.PassiveSkillSpec> passiveSkills = heroes[i].HeroSkill.PassiveSkills;
			for (int j = 0; j < passiveSkills.Count; j++)
			{
				Inn.Network.API.Definitions.Spec.PassiveSkillSpec passiveSkillSpec = passiveSkills[j];
				if (passiveSkillSpec.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.PartyBuff && passiveSkillSpec.SecondTarget == Inn.Network.API.Definitions.Spec.SkillTargetType.Party && heroData != heroes[i])
				{
					// Accumulates once per matching skill per teammate; two teammates with the
					// same 0.1 buff raise the term from 1 to 1.2.
					mulBuffs[passiveSkillSpec.SecondParameter] = mulBuffs[passiveSkillSpec.SecondParameter] + PassiveSkillSpecManager.GetMainValueOfSpec(passiveSkillSpec, passiveSkillSpec.SecondParameter);
				}
			}
		}
	}

	/// <summary>
	/// A null item spec is a no-op. A non-null spec must resolve to a passive skill at level 0, or
	/// InvalidOperationException is thrown before any table is touched. The split between
	/// multiplier and flat stats matches SetFormationBuff.
	/// </summary>
	public void SetItemBuff(Inn.Network.API.Definitions.ItemGen.ItemGenBaseSpec baseSpec)
	{
		if (baseSpec == null)
		{
			return;
		}
		Inn.Network.API.Definitions.Spec.PassiveSkillSpec specByIdAndLevel = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(baseSpec.HasPassiveID, 0);
		if (specByIdAndLevel == null)
		{
			throw new InvalidOperationException();
		}
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.HPMax] += specByIdAndLevel.MaxHP;
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk] += specByIdAndLevel.Attack;
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalDef] += specByIdAndLevel.Defense;
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalAtk] += specByIdAndLevel.M_Attack;
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalDef] += specByIdAndLevel.M_Defense;
		mulBuffs[Inn.Network.API.Definitions.Types.ParamType.ManaGain] += specByIdAndLevel.CreateMana;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.HPDrain] += specByIdAndLevel.DrainLife;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalChance] += specByIdAndLevel.CriticalRatio;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus] += specByIdAndLevel.CriticalDamageRatio;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.DodgeChance] += specByIdAndLevel.EvadeChance;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockChance] += specByIdAndLevel.BlockChance;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.HitChance] += specByIdAndLevel.Accuracy;
		addBuffs[Inn.Network.API.Definitions.Types.ParamType.ManaMax] += specByIdAndLevel.MaxMana;
	}

	/// <summary>
	/// Sums what every equipped item gives to mainType: the item's main value when its converted
	/// type matches, plus each valid option whose target parameter matches. Null slots are skipped,
	/// and an empty list gives 0.
	/// </summary>
	private float AddItemValue(Inn.Network.API.Definitions.Types.ParamType mainType)
	{
		float num = 0f;
		for (int i = 0; i < heroData.Equipments.Count; i++)
		{
			ItemInstance itemInstance = heroData.Equipments[i];
			if (itemInstance == null)
			{
				continue;
			}
			Inn.Network.API.Definitions.Types.ParamType paramType = StatProcedure.ConvertToParamType(itemInstance.BaseSpec.MainValueType);
			// An item whose main type converts to Max is skipped completely, including its
			// options, not just its main value.
			if (paramType == Inn.Network.API.Definitions.Types.ParamType.Max)
			{
				continue;
			}
			if (paramType == mainType)
			{
				num += itemInstance.MainValue;
			}
			// Options and OptionValues are read with the same index, so entry j of OptionValues
			// belongs to option j; the code assumes OptionValues is at least as long as Options.
			for (int j = 0; j < itemInstance.Options.Length; j++)
			{
				if (itemInstance.Options[j] != Inn.Network.API.Definitions.ItemGen.ItemGenOptionSpec.InvalidOptionIndex)
				{
					Inn.Network.API.Definitions.Types.ParamType targetParam = GameInstance.Instance.ItemGenSpec.FindOption(itemInstance.Options[j]).TargetParam;
					if (targetParam == mainType)
					{
						num += itemInstance.OptionValues[j];
					}
				}
			}
		}
		return num;
	}

	/// <summary>
	/// Returns a bonus that the callers add to a multiplier term, or in GetAbsoluteValueCommon to
	/// the value itself. Instant skills are asked for any mainType, and GetMainValueOfSpec decides
	/// what they give. A PartyBuff counts when its first parameter matches, or when it targets the
	/// party and its second parameter matches. The else-if chain counts each skill at most once per
	/// call, even when both parameters equal mainType.
	/// </summary>
	private float AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType mainType)
	{
		float result = 0f;
		for (int i = 0; i < heroData.HeroSkill.PassiveSkills.Count; i++)
		{
			Inn.Network.API.Definitions.Spec.PassiveSkillSpec passiveSkillSpec = heroData.HeroSkill.PassiveSkills[i];
			if (passiveSkillSpec.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.Instant)
			{
				result += PassiveSkillSpecManager.GetMainValueOfSpec(passiveSkillSpec, mainType);
			}
			else if (passiveSkillSpec.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.PartyBuff && passiveSkillSpec.FirstParameter == mainType)
			{
				result += PassiveSkillSpecManager.GetMainValueOfSpec(passiveSkillSpec, mainType);
			}
			else if (passiveSkillSpec.SkillType == Inn.Network.API.Definitions.Spec.PassiveSkillType.PartyBuff && passiveSkillSpec.SecondTarget == Inn.Network.API.Definitions.Spec.SkillTargetType.Party && passiveSkillSpec.SecondParameter == mainType)
			{
				result += PassiveSkillSpecManager.GetMainValueOfSpec(passiveSkillSpec, mainType);
			}
		}
		return result;
	}

	/// <summary>
	/// Gives 0 when there is no BedManager or when this hero has no bedroom buff. Otherwise it maps
	/// the buff level to a bedroom spec, then loads that spec's passive skill at level 0 and takes
	/// the field that matches mainType.
	/// </summary>
	private float AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType mainType)
	{
		float result = 0f;
		if (GameInstance.Instance.BedManager == null)
		{
			return result;
		}
		if (!GameInstance.Instance.BedManager.HasBedroomBuff(heroData.InstanceID))
		{
			return result;
		}
		int bedroomBuffLevel = GameInstance.Instance.BedManager.GetBedroomBuffLevel(heroData.InstanceID);
		Inn.Network.API.Definitions.Spec.BedroomSpec spec = GameInstance.Instance.BedroomSpecManager.GetSpec(bedroomBuffLevel);
		int passiveID = spec.PassiveID;
		Inn.Network.API.Definitions.Spec.PassiveSkillSpec specByIdAndLevel = GameInstance.Instance.PassiveSkillSpec.GetSpecByIdAndLevel(passiveID, 0);
		// Types with no case here, such as DotHPRatio, BlockDmgReduction, ReflectDamageRatio and
		// every ...Max work stat, keep result at 0.
		switch (mainType)
		{
		case Inn.Network.API.Definitions.Types.ParamType.HPMax:
			result = specByIdAndLevel.MaxHP;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk:
			result = specByIdAndLevel.Attack;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.PhysicalDef:
			result = specByIdAndLevel.Defense;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.MagicalAtk:
			result = specByIdAndLevel.M_Attack;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.MagicalDef:
			result = specByIdAndLevel.M_Defense;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.ManaGain:
			result = specByIdAndLevel.CreateMana;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.HPDrain:
			result = specByIdAndLevel.DrainLife;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.CriticalChance:
			result = specByIdAndLevel.CriticalRatio;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus:
			result = specByIdAndLevel.CriticalDamageRatio;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.DodgeChance:
			result = specByIdAndLevel.EvadeChance;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BlockChance:
			result = specByIdAndLevel.BlockChance;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.HitChance:
			result = specByIdAndLevel.Accuracy;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.ManaMax:
			result = specByIdAndLevel.MaxMana;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.ExplorationPoint:
			result = specByIdAndLevel.ExplorationPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BlacksmithPoint:
			result = specByIdAndLevel.BlacksmithPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.CookPoint:
			result = specByIdAndLevel.CookPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.AlchemyPoint:
			result = specByIdAndLevel.AlchemyPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BuildPoint:
			result = specByIdAndLevel.BuildPoint;
			break;
		}
		return result;
	}

	/// <summary>
	/// Interpolates between HPMin and HPMax by the growth factor, applies the reinforce ratio, then
	/// adds item and flat buffs and multiplies by the summed multiplier. With HPMin 1000, HPMax
	/// 5000, factor 0.5 and ratio 0.1 this gives 3300. Items worth 200 raise it to 3500, and a
	/// multiplier of 1.1 gives 3850. PvP then multiplies by 7.5.
	/// </summary>
	public float MaxHP(bool heroOnly = false)
	{
		float num = 0f;
		float hPMax = heroData.HeroSpec.HPMax;
		float hPMin = heroData.HeroSpec.HPMin;
		int level = heroData.CurrentLevel;
		num = hPMin + (hPMax - hPMin) * CommonCalculator.StatGrowthFactor(level, MaxLevel);
		num *= 1f + HeroReinforceSpecManager.GetBonusIncrementRatioByReinforceLevel(heroData.ReinforceLevel.Level);
		// heroOnly stops after the reinforce step, so equipment, buffs, passives, bedroom and the
		// PvP factor are all excluded.
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.HPMax);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.HPMax];
		num *= MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.HPMax);
		// The PvP factor applies only while an Actor is attached and its status reports PvP.
		if (heroData.Actor != null && heroData.Actor.Status.IsPvP)
		{
			num *= 7.5f;
		}
		return num;
	}

	/// <summary>
	/// Uses the same pipeline as MaxHP, but picks the physical or magical min/max pair and the
	/// matching ParamType from type. For any other HeroType value the base stays 0 and the
	/// non-heroOnly bonuses are skipped, so the result is 0.
	/// </summary>
	public float Attack(bool heroOnly, Inn.Network.API.Definitions.Types.HeroType type)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		int level = heroData.CurrentLevel;
		switch (type)
		{
		case Inn.Network.API.Definitions.Types.HeroType.Physical:
			num2 = heroData.HeroSpec.PhysicalAtkMax;
			num3 = heroData.HeroSpec.PhysicalAtkMin;
			num = num3 + (num2 - num3) * CommonCalculator.StatGrowthFactor(level, MaxLevel);
			break;
		case Inn.Network.API.Definitions.Types.HeroType.Magical:
			num2 = heroData.HeroSpec.MagicalAtkMax;
			num3 = heroData.HeroSpec.MagicalAtkMin;
			num = num3 + (num2 - num3) * CommonCalculator.StatGrowthFactor(level, MaxLevel);
			break;
		}
		num *= 1f + HeroReinforceSpecManager.GetBonusIncrementRatioByReinforceLevel(heroData.ReinforceLevel.Level);
		if (heroOnly)
		{
			return num;
		}
		if (type == Inn.Network.API.Definitions.Types.HeroType.Physical)
		{
			num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk);
			num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk];
			num *= MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.PhysicalAtk);
		}
		else if (type == Inn.Network.API.Definitions.Types.HeroType.Magical)
		{
			num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.MagicalAtk);
			num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalAtk];
			num *= MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.MagicalAtk);
		}
		if (heroData.Actor != null && heroData.Actor.Status.IsPvP)
		{
			num *= 1f;
		}
		return num;
	}

	/// <summary>
	/// Mirrors Attack but uses the defence min/max pairs and the PhysicalDef or MagicalDef buffs.
	/// Any other HeroType gives 0.
	/// </summary>
	public float Defence(bool heroOnly, Inn.Network.API.Definitions.Types.HeroType type)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		int level = heroData.CurrentLevel;
		switch (type)
		{
		case Inn.Network.API.Definitions.Types.HeroType.Physical:
			num2 = heroData.HeroSpec.PhysicalDefMax;
			num3 = heroData.HeroSpec.PhysicalDefMin;
			num = num3 + (num2 - num3) * CommonCalculator.StatGrowthFactor(level, MaxLevel);
			break;
		case Inn.Network.API.Definitions.Types.HeroType.Magical:
			num2 = heroData.HeroSpec.MagicalDefMax;
			num3 = heroData.HeroSpec.MagicalDefMin;
			num = num3 + (num2 - num3) * CommonCalculator.StatGrowthFactor(level, MaxLevel);
			break;
		}
		num *= 1f + HeroReinforceSpecManager.GetBonusIncrementRatioByReinforceLevel(heroData.ReinforceLevel.Level);
		if (heroOnly)
		{
			return num;
		}
		if (type == Inn.Network.API.Definitions.Types.HeroType.Physical)
		{
			num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.PhysicalDef);
			num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.PhysicalDef];
			num *= MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.PhysicalDef);
		}
		else if (type == Inn.Network.API.Definitions.Types.HeroType.Magical)
		{
			num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.MagicalDef);
			num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.MagicalDef];
			num *= MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.MagicalDef);
		}
		if (heroData.Actor != null && heroData.Actor.Status.IsPvP)
		{
			num *= 1f;
		}
		return num;
	}

	/// <summary>
	/// Combined multiplier for a stat: the table term (1 plus any accumulated buffs), plus own
	/// passive skills, plus the bedroom value. The three parts are added together, never
	/// multiplied.
	/// </summary>
	private float MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType type)
	{
		return mulBuffs[type] + AddPassiveSkillValue(type) + AddBedroomBuffPassiveSkillValue(type);
	}

	/// <summary>
	/// Unlike MaxHP, this adds the bedroom value to the flat total and puts only passives into the
	/// multiplier. With base 0.05, items 0.02, bedroom 0.01 and no flat buff the total is 0.08;
	/// with a passive of 0.1 the result is 0.08 × 1.1 = 0.088. The getters down to Accuracy use
	/// this same shape.
	/// </summary>
	public float Critical(bool heroOnly)
	{
		float num = heroData.HeroSpec.CriticalChance;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.CriticalChance);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.CriticalChance);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalChance];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalChance] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.CriticalChance));
	}

	public float CriticalDamage(bool heroOnly)
	{
		float num = heroData.HeroSpec.CriticalDmgBonus;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.CriticalDmgBonus));
	}

	/// <summary>
	/// Reads the DotHPRatio slot for items, bedroom, flat buff and multiplier, and starts from the
	/// spec's DeBufDamageRatio.
	/// </summary>
	public float DeBuffDamageRatio(bool heroOnly)
	{
		float num = heroData.HeroSpec.DeBufDamageRatio;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.DotHPRatio);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.DotHPRatio);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.DotHPRatio];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.DotHPRatio] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.DotHPRatio));
	}

	/// <summary>
	/// Same as Critical but for DodgeChance: bedroom goes to the flat part and passives to the
	/// multiplier.
	/// </summary>
	public float Dodge(bool heroOnly)
	{
		float num = heroData.HeroSpec.DodgeChance;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.DodgeChance);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.DodgeChance);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.DodgeChance];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.DodgeChance] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.DodgeChance));
	}

	/// <summary>
	/// Same as Critical but for BlockChance: bedroom goes to the flat part and passives to the
	/// multiplier.
	/// </summary>
	public float Block(bool heroOnly)
	{
		float num = heroData.HeroSpec.BlockChance;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.BlockChance);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.BlockChance);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockChance];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockChance] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.BlockChance));
	}

	/// <summary>
	/// Same as Critical but for BlockDmgReduction; the bedroom switch has no case for this type, so
	/// that part always adds 0.
	/// </summary>
	public float BlockReduceDamage(bool heroOnly)
	{
		float num = heroData.HeroSpec.BlockDmgReduction;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.BlockDmgReduction);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.BlockDmgReduction);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockDmgReduction];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.BlockDmgReduction] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.BlockDmgReduction));
	}

	/// <summary>
	/// There is no spec base value, so heroOnly returns 0, and the bedroom switch has no case for
	/// this type either.
	/// </summary>
	public float ReflectDamageRatio(bool heroOnly)
	{
		float num = 0f;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.ReflectDamageRatio);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.ReflectDamageRatio);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.ReflectDamageRatio];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.ReflectDamageRatio] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.ReflectDamageRatio));
	}

	/// <summary>
	/// Same as Critical but for HitChance: bedroom goes to the flat part and passives to the
	/// multiplier.
	/// </summary>
	public float Accuracy(bool heroOnly)
	{
		float num = heroData.HeroSpec.HitChance;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.HitChance);
		num += AddBedroomBuffPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.HitChance);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.HitChance];
		return num * (mulBuffs[Inn.Network.API.Definitions.Types.ParamType.HitChance] + AddPassiveSkillValue(Inn.Network.API.Definitions.Types.ParamType.HitChance));
	}

	/// <summary>
	/// skill is dereferenced before the heroOnly check, so it must be non-null in every call, and
	/// its SkillManaGain is part of the heroOnly result. The bonuses then follow the MaxHP pattern,
	/// with bedroom inside the multiplier.
	/// </summary>
	public float ManaGain(bool heroOnly, Inn.Network.API.Definitions.Spec.SkillSpec skill)
	{
		float num = heroData.HeroSpec.ManaGain + skill.SkillManaGain;
		if (heroOnly)
		{
			return num;
		}
		num += AddItemValue(Inn.Network.API.Definitions.Types.ParamType.ManaGain);
		num += addBuffs[Inn.Network.API.Definitions.Types.ParamType.ManaGain];
		return num * MultiplyBuffPercentage(Inn.Network.API.Definitions.Types.ParamType.ManaGain);
	}

	public float MaxMana(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.ManaMax);
	}

	public float ExplorationPoint(bool heroOnly = false)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.ExplorationPoint);
	}

	public float ExplorationMax(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.ExplorationMax);
	}

	public float BlacksmithPoint(bool heroOnly = false)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.BlacksmithPoint);
	}

	public float BlacksmithMax(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.BlacksmithMax);
	}

	public float CookPoint(bool heroOnly = false)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.CookPoint);
	}

	public float CookMax(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.CookMax);
	}

	public float AlchemyPoint(bool heroOnly = false)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.AlchemyPoint);
	}

	public float AlchemyMax(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.AlchemyMax);
	}

	public float BuildPoint(bool heroOnly = false)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.BuildPoint);
	}

	public float BuildMax(bool heroOnly)
	{
		return GetAbsoluteValueCommon(heroOnly, Inn.Network.API.Definitions.Types.ParamType.BuildMax);
	}

	/// <summary>
	/// Work stats and max mana are purely additive: base plus passives, items, bedroom and, for
	/// ManaMax only, the flat buff table, with no multiplier. ...Max values come from the spec,
	/// while ...Point values come from the hero's current data. Any other type returns 0 even when
	/// heroOnly is true.
	/// </summary>
	private float GetAbsoluteValueCommon(bool heroOnly, Inn.Network.API.Definitions.Types.ParamType pType)
	{
		float num = 0f;
		switch (pType)
		{
		case Inn.Network.API.Definitions.Types.ParamType.ManaMax:
			num = heroData.HeroSpec.ManaMax;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.ExplorationPoint:
			num = heroData.ExplorationPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.ExplorationMax:
			num = heroData.HeroSpec.ExplorationMax;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BlacksmithPoint:
			num = heroData.BlacksmithPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BlacksmithMax:
			num = heroData.HeroSpec.BlacksmithMax;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.CookPoint:
			num = heroData.CookPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.CookMax:
			num = heroData.HeroSpec.CookMax;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.AlchemyPoint:
			num = heroData.AlchemyPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.AlchemyMax:
			num = heroData.HeroSpec.AlchemyMax;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BuildPoint:
			num = heroData.BuildPoint;
			break;
		case Inn.Network.API.Definitions.Types.ParamType.BuildMax:
			num = heroData.HeroSpec.BuildMax;
			break;
		default:
			return 0f;
		}
		if (heroOnly)
		{
			return num;
		}
		num += AddPassiveSkillValue(pType);
		num += AddItemValue(pType);
		// Only ManaMax reads the flat buff table here; buffs stored under the work-stat keys do
		// not affect these results.
		if (pType == Inn.Network.API.Definitions.Types.ParamType.ManaMax)
		{
			num += addBuffs[pType];
		}
		return num + AddBedroomBuffPassiveSkillValue(pType);
	}

	/// <summary>
	/// Picks physical or magical attack from the hero's type, then computes an offence score, a
	/// defence score and HP. With attack 1000, hit 0.95, crit 0.15, crit damage 1.5 and skill level
	/// 10, offence is 1000 × (80 + 22.5 + 18) = 120500. With both defences at 4500, dodge 0.1,
	/// block 0.2 and reduction 0.5, the defence score is 1.0 × 40 = 40. With HP 20000 the total is
	/// (120500 + 20000 − 1000 × 40) / 10 = 10050.
	/// </summary>
	public int BattlePower()
	{
		float num = Attack(false, Inn.Network.API.Definitions.Types.HeroType.Physical);
		float num2 = Attack(false, Inn.Network.API.Definitions.Types.HeroType.Magical);
		float num3 = ((heroData.HeroType != Inn.Network.API.Definitions.Types.HeroType.Physical) ? num2 : num);
		float num4 = Defence(false, Inn.Network.API.Definitions.Types.HeroType.Physical);
		float num5 = Defence(false, Inn.Network.API.Definitions.Types.HeroType.Magical);
		float num6 = MaxHP(false);
		float num7 = Critical(false);
		float num8 = CriticalDamage(false);
		float num9 = Accuracy(false);
		float num10 = Dodge(false);
		float num11 = Block(false);
		float num12 = BlockReduceDamage(false);
		int skillLevel = heroData.HeroSkill.SkillLevel;
		float num13 = num3 * ((num9 - num7) * 100f + num8 * num7 * 100f + 5f * (2f + (float)skillLevel * 0.16f));
		// Each defence term d/(d+4500) reaches 0.5 at d = 4500, so 1 minus it falls from 1 toward
		// 0 as defence grows. The second factor starts at 50 and drops for dodge and block, then
		// adds back the part of blocked hits that reduction does not absorb.
		float num14 = (1f - num4 / (num4 + 4500f) + (1f - num5 / (num5 + 4500f))) * (50f - (num10 + num11) * 50f + num11 * 50f * (1f - num12));
		float num15 = (num13 + num6 - num3 * num14) / 10f;
		// The cast truncates toward zero, so 10050.9 becomes 10050.
		return (int)num15;
	}

	/// <summary>
	/// Changes a flat bonus: Buff adds value, Debuff subtracts it, and any other BuffType or a zero
	/// value changes nothing. Undoing a buff takes an opposite call or InitBuffs; nothing here
	/// records what was applied.
	/// </summary>
	public void AddBuffSpecValue(Inn.Network.API.Definitions.Buff.BuffType buffType, Inn.Network.API.Definitions.Types.ParamType key, float value)
	{
		if (value == 0f)
		{
			return;
		}
		if (buffType == Inn.Network.API.Definitions.Buff.BuffType.Buff)
		{
			addBuffs[key] = addBuffs[key] + value;
		}
		else if (buffType == Inn.Network.API.Definitions.Buff.BuffType.Debuff)
		{
			addBuffs[key] = addBuffs[key] - value;
		}
	}

	/// <summary>
	/// Works like AddBuffSpecValue but on the multiplier term, so value is a fraction: a 0.2 Buff
	/// turns a term of 1 into 1.2, and a 0.2 Debuff turns it into 0.8.
	/// </summary>
	public void MulBuffSpecValue(Inn.Network.API.Definitions.Buff.BuffType buffType, Inn.Network.API.Definitions.Types.ParamType key, float value)
	{
		if (value == 0f)
		{
			return;
		}
		if (buffType == Inn.Network.API.Definitions.Buff.BuffType.Buff)
		{
			mulBuffs[key] = mulBuffs[key] + value;
		}
		else if (buffType == Inn.Network.API.Definitions.Buff.BuffType.Debuff)
		{
			mulBuffs[key] = mulBuffs[key] - value;
		}
	}
}
