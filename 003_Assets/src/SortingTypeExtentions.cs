/*
 * Maps hero, equipment and misc sorting keys to UI label strings, and builds ordered key lists
 * that start with the chosen key followed by fixed tie-breakers. GetValue turns one key plus a
 * hero or item into a float and negates it when isAscending is true. The DoNothing and Quest keys
 * return 0 or 1 before that step, so they are never negated. GetItemValue sums an item's main
 * value and its matching options for one stat.
 */
using System;
using System.Collections.Generic;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.PacketInfo;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;

public static class SortingTypeExtentions
{
	/// <summary>
	/// Has no this parameter, so it is a plain static call rather than an extension. Grade shows
	/// the Honor label and Rarity shows the Grade label; keys not listed, such as the point keys
	/// and DoNothing, give "(N/A)".
	/// </summary>
	public static string ToString(HeroSortingType type)
	{
		switch (type)
		{
			case HeroSortingType.Grade:
				return ConstString.UI_Sorting_Honor;
			case HeroSortingType.Evolution:
				return ConstString.UI_Sorting_Evolution;
			case HeroSortingType.Type:
				return ConstString.UI_Sorting_Class;
			case HeroSortingType.PhysicalAttack:
				return ConstString.UI_Sorting_PhysicalAttack;
			case HeroSortingType.MagicalAttack:
				return ConstString.UI_Sorting_MagicalAttack;
			case HeroSortingType.PhysicalDefence:
				return ConstString.UI_Sorting_PhysicalDefence;
			case HeroSortingType.MagicalDefence:
				return ConstString.UI_Sorting_MagicalDefence;
			case HeroSortingType.Rarity:
				return ConstString.UI_Sorting_Grade;
			case HeroSortingType.Level:
				return ConstString.UI_Sorting_Level;
			case HeroSortingType.Reinforcement:
				return ConstString.UI_Sorting_Reinforcement;
			case HeroSortingType.HP:
				return ConstString.UI_Sorting_HP;
			default:
				return "(N/A)";
		}
	}

	/// <summary>
	/// Quest has no label here and falls to "(N/A)".
	/// </summary>
	public static string ToString(EquipSortingType type)
	{
		switch (type)
		{
			case EquipSortingType.Accuracy:
				return ConstString.UI_Sorting_Accuracy;
			case EquipSortingType.PhysicalAttack:
				return ConstString.UI_Sorting_PhysicalAttack;
			case EquipSortingType.MagicalAttack:
				return ConstString.UI_Sorting_MagicalAttack;
			case EquipSortingType.PhysicalDefence:
				return ConstString.UI_Sorting_PhysicalDefence;
			case EquipSortingType.MagicalDefence:
				return ConstString.UI_Sorting_MagicalDefence;
			case EquipSortingType.Critical:
				return ConstString.UI_Sorting_Critical;
			case EquipSortingType.Evade:
				return ConstString.UI_Sorting_Evade;
			case EquipSortingType.Rarity:
				return ConstString.UI_Sorting_Grade;
			case EquipSortingType.HP:
				return ConstString.UI_Sorting_HP;
			case EquipSortingType.Reinforcement:
				return ConstString.UI_Sorting_Reinforcement;
			case EquipSortingType.SubType:
				return ConstString.UI_Sorting_Type;
			default:
				return "(N/A)";
		}
	}

	/// <summary>
	/// Only Rarity and SubType have labels.
	/// </summary>
	public static string ToString(MiscSortingType type)
	{
		switch (type)
		{
			case MiscSortingType.Rarity:
				return ConstString.UI_Sorting_Grade;
			case MiscSortingType.SubType:
				return ConstString.UI_Sorting_Type;
			default:
				return "(N/A)";
		}
	}

	/// <summary>
	/// Starts from eleven stat keys in fixed priority and moves the chosen key to the front; Remove
	/// does nothing for a key not in the list, which is then just inserted. For example, Level
	/// gives [Level, Rarity, Grade, Evolution, Reinforcement, Type, ...] with 11 entries, and
	/// CookPoint gives [DoNothing, CookPoint, Rarity, Grade, ...] with 13.
	/// </summary>
	public static List<HeroSortingType> SortingMethodPhases(this HeroSortingType type, bool actionTypeFirst)
	{
		List<HeroSortingType> list = new List<HeroSortingType>();
		list.Add(HeroSortingType.Rarity);
		list.Add(HeroSortingType.Grade);
		list.Add(HeroSortingType.Evolution);
		list.Add(HeroSortingType.Reinforcement);
		list.Add(HeroSortingType.Level);
		list.Add(HeroSortingType.Type);
		list.Add(HeroSortingType.PhysicalAttack);
		list.Add(HeroSortingType.MagicalAttack);
		list.Add(HeroSortingType.PhysicalDefence);
		list.Add(HeroSortingType.MagicalDefence);
		list.Add(HeroSortingType.HP);
		list.Remove(type);
		list.Insert(0, type);
		if (type == HeroSortingType.AlchemyPoint ||
			type == HeroSortingType.BlacksmithPoint ||
			type == HeroSortingType.CookPoint ||
			type == HeroSortingType.BuildPoint ||
			type == HeroSortingType.ExplorationPoint ||
			actionTypeFirst)
		{
			// With actionTypeFirst and type DoNothing, DoNothing appears twice.
			list.Insert(0, HeroSortingType.DoNothing);
		}
		return list;
	}

	/// <summary>
	/// Starts from eight keys; choosing Accuracy, Evade, SubType or Quest, which are not in the
	/// list, gives nine entries with the chosen key first.
	/// </summary>
	public static List<EquipSortingType> SortingMethodPhases(this EquipSortingType type)
	{
		List<EquipSortingType> list = new List<EquipSortingType>();
		list.Add(EquipSortingType.Rarity);
		list.Add(EquipSortingType.Reinforcement);
		list.Add(EquipSortingType.PhysicalAttack);
		list.Add(EquipSortingType.MagicalAttack);
		list.Add(EquipSortingType.PhysicalDefence);
		list.Add(EquipSortingType.MagicalDefence);
		list.Add(EquipSortingType.HP);
		list.Add(EquipSortingType.Critical);
		list.Remove(type);
		list.Insert(0, type);
		return list;
	}

	/// <summary>
	/// For example, Rarity gives [Rarity, SubType] and Quest gives [Quest, SubType, Rarity].
	/// </summary>
	public static List<MiscSortingType> SortingMethodPhases(this MiscSortingType type)
	{
		List<MiscSortingType> list = new List<MiscSortingType>();
		list.Add(MiscSortingType.SubType);
		list.Add(MiscSortingType.Rarity);
		list.Remove(type);
		list.Insert(0, type);
		return list;
	}

	public enum SortItemType
	{
		Hero,
		Equip,
		Misc,
		Invalid
	}

	/// <summary>
	/// Enum keys such as class, evolution and grade become their underlying numbers. Stats are read
	/// from Parameters with a false argument. Keys without a case leave the result at 0.
	/// </summary>
	public static float GetValue(this HeroSortingType type, HeroData heroData, bool isAscending = false)
	{
		float result = 0f;
		switch (type)
		{
			case HeroSortingType.Type:
				result = (float)heroData.HeroSpec.HeroClassType;
				break;
			case HeroSortingType.Grade:
				// Honor heroes score 1 and others 0, so under descending order honor heroes come
				// first.
				if (HonorHeroDataProcedure.IsHonorHero(heroData.HeroSpec))
				{
					result = 1f;
				}
				else
				{
					result = 0f;
				}
				break;
			case HeroSortingType.Evolution:
				result = (float)heroData.HeroSpec.EvolutionLevel;
				break;
			case HeroSortingType.Rarity:
				result = (float)heroData.HeroSpec.Grade;
				break;
			case HeroSortingType.Reinforcement:
				result = heroData.ReinforceLevel.Level;
				break;
			case HeroSortingType.PhysicalAttack:
				result = heroData.Parameters.Attack(false, HeroType.Normal);
				break;
			case HeroSortingType.MagicalAttack:
				result = heroData.Parameters.Attack(false, HeroType.Magic);
				break;
			case HeroSortingType.PhysicalDefence:
				result = heroData.Parameters.Defence(false, HeroType.Normal);
				break;
			case HeroSortingType.MagicalDefence:
				result = heroData.Parameters.Defence(false, HeroType.Magic);
				break;
			case HeroSortingType.Level:
				result = (float)heroData.CurrentLevel;
				break;
			case HeroSortingType.HP:
				result = heroData.Parameters.MaxHP(false);
				break;
			case HeroSortingType.AlchemyPoint:
				result = heroData.Parameters.AlchemyPoint(false);
				break;
			case HeroSortingType.BlacksmithPoint:
				result = heroData.Parameters.BlacksmithPoint(false);
				break;
			case HeroSortingType.CookPoint:
				result = heroData.Parameters.CookPoint(false);
				break;
			case HeroSortingType.BuildPoint:
				result = heroData.Parameters.BuildPoint(false);
				break;
			case HeroSortingType.ExplorationPoint:
				result = heroData.Parameters.ExplorationPoint(false);
				break;
			// Idle heroes score 1 and are returned before the isAscending negation.
			case HeroSortingType.DoNothing:
				if (heroData.ActionType.IsActionType(HeroActionType.DoNothing))
				{
					return 1f;
				}
				return 0f;
		}
		// For example, level 30 with isAscending true gives -30.
		if (isAscending)
		{
			return -result;
		}
		return result;
	}

	/// <summary>
	/// Stat keys are summed through GetItemValue. Quest scores 1 for main quest select items and
	/// returns before negation.
	/// </summary>
	public static float GetValue(this EquipSortingType type, ItemInstance itemInstance, bool isAscending = false)
	{
		float result = 0f;
		switch (type)
		{
			case EquipSortingType.SubType:
				result = (float)itemInstance.BaseSpec.ItemSubCategory;
				break;
			case EquipSortingType.Quest:
				if (itemInstance.BaseSpec.QuestType == ItemQuestType.MainQuestSelectItem)
				{
					return 1f;
				}
				return 0f;
			case EquipSortingType.Rarity:
				result = (float)itemInstance.BaseSpec.Rarity;
				break;
			case EquipSortingType.Reinforcement:
				result = (float)itemInstance.ReinforceLevel;
				break;
			case EquipSortingType.PhysicalAttack:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.PhysicalAttack);
				break;
			case EquipSortingType.MagicalAttack:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.MagicalAttack);
				break;
			case EquipSortingType.PhysicalDefence:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.PhysicalDefence);
				break;
			case EquipSortingType.MagicalDefence:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.MagicalDefence);
				break;
			case EquipSortingType.Accuracy:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.Accuracy);
				break;
			case EquipSortingType.Evade:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.Evade);
				break;
			case EquipSortingType.Critical:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.Critical);
				break;
			case EquipSortingType.HP:
				result = SortingTypeExtentions.GetItemValue(itemInstance, ParamType.HP);
				break;
		}
		if (isAscending)
		{
			return -result;
		}
		return result;
	}

	/// <summary>
	/// Quest returns 1 or 0 before negation; keys without a case score 0.
	/// </summary>
	public static float GetValue(this MiscSortingType type, ItemInstance itemInstance, bool isAscending = false)
	{
		float result = 0f;
		switch (type)
		{
			case MiscSortingType.SubType:
				result = (float)itemInstance.BaseSpec.ItemSubCategory;
				break;
			case MiscSortingType.Quest:
				if (itemInstance.BaseSpec.QuestType == ItemQuestType.MainQuestSelectItem)
				{
					return 1f;
				}
				return 0f;
			case MiscSortingType.Rarity:
				result = (float)itemInstance.BaseSpec.Rarity;
				break;
		}
		if (isAscending)
		{
			return -result;
		}
		return result;
	}

	/// <summary>
	/// The main value counts only when the spec's main value type matches the stat. Then each
	/// option slot whose option targets the stat adds its value, with Options and OptionValues read
	/// by the same index. For example, main PhysicalAttack 50 plus options PhysicalAttack 10 and
	/// Critical 5 gives 60 for PhysicalAttack and 5 for Critical.
	/// </summary>
	public static float GetItemValue(ItemInstance item, ParamType type)
	{
		float result = 0f;
		ItemMainValueType mainValueType = SortingTypeExtentions.MainValueTypeFromParamType(type);
		if (mainValueType == item.BaseSpec.MainValueType)
		{
			result += item.MainValue;
		}
		for (int i = 0; i < item.Options.Length; i++)
		{
			int optionIndex = item.Options[i];
			// Empty option slots are filtered first, and && skips FindOption for them.
			if (optionIndex != ItemGenOptionSpec.InvalidOptionIndex && GameInstance.Instance.ItemGenSpec.FindOption(optionIndex).TargetParam == type)
			{
				result += item.OptionValues[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Each stat maps to the main value type with the same name, except that Critical maps to Crit.
	/// </summary>
	private static ItemMainValueType MainValueTypeFromParamType(ParamType type)
	{
		switch (type) 
		{
			case ParamType.Accuracy:
				return ItemMainValueType.Accuracy;
			case ParamType.Evade:
				return ItemMainValueType.Evade;
			case ParamType.MagicalAttack:
				return ItemMainValueType.MagicalAttack;
			case ParamType.MagicalDefence:
				return ItemMainValueType.MagicalDefence;
			case ParamType.Critical:
				return ItemMainValueType.Crit;
			case ParamType.PhysicalAttack:
				return ItemMainValueType.PhysicalAttack;
			case ParamType.PhysicalDefence:
				return ItemMainValueType.PhysicalDefence;
			case ParamType.HP:
				return ItemMainValueType.HP;
			default:
				return ItemMainValueType.Accuracy;
		}
	}
}
