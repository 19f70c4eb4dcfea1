/*
 * Fills a hero stat panel from a HeroData. UpdateForm writes battle power into label row 0, then
 * walks rows 1 onward, pairing each row i with BattleParamTypes[i - 1]. It computes that stat's
 * value and hands it to UpdateSingleLabelFrom, which picks the display name and number format. The
 * three label arrays run in parallel, so an index must mean the same stat in each. Awake sets the
 * abbreviation text once, and Clear blanks it along with rows 1 onward.
 */
using Inn.Network.API.Definitions.Types;
using System;
using UnityEngine;

namespace Assets._02.Scripts.HeroManagement
{
	public class CurrentBaseStatUpdater : MonoBehaviour
	{
        /// <summary>
        /// Indexed in step with ValueLabelList, so it needs at least as many entries; row 0 holds
        /// battle power.
        /// </summary>
        public UILabel[] NameLabelList;
		public UILabel[] ValueLabelList;
		/// <summary>
		/// May be left empty; when it has entries it is indexed by the same row number, so it must
		/// then be as long as ValueLabelList, with null in rows that show no maximum.
		/// </summary>
		public UILabel[] MaxValueLabelList;
		public UILabel AbbreviationDescLabel;

		/// <summary>
		/// Row i of the panel, counting from 1, shows entry i - 1, so ValueLabelList may hold at
		/// most one more label than this array has entries.
		/// </summary>
		static ParamType[] BattleParamTypes = new ParamType[]
		{
			ParamType.DealingPower,
			ParamType.DurabilityPower,
			ParamType.Resist,
			ParamType.MaxHp,
			ParamType.ExplorationPoint,
			ParamType.BlacksmithPoint,
			ParamType.CookPoint,
			ParamType.AlchemyPoint,
			ParamType.BuildPoint,
			ParamType.Critical,
			ParamType.CriticalDamage,
			ParamType.Mana,
			ParamType.ManaGain,
			ParamType.Accuracy,
			ParamType.Dodge,
			ParamType.Block,
			ParamType.BlockReduceDamage,
		};

		void Awake()
		{
			if (AbbreviationDescLabel != null)
			{
				AbbreviationDescLabel.text = ConstString.UI_StatAbbreviationDesc;
			}
		}

		public void UpdateForm(HeroData heroData)
		{
			if (AbbreviationDescLabel != null)
			{
				// KoreanStyle hides the abbreviation explanation; other languages show it again if
				// an earlier call hid it.
				if (GameInstance.Instance.Language == LanguageType.KoreanStyle)
				{
					AbbreviationDescLabel.gameObject.SetActive(false);
				}
				else if (!AbbreviationDescLabel.gameObject.activeSelf)
				{
					AbbreviationDescLabel.gameObject.SetActive(true);
				}
			}

			// Battle power is not in BattleParamTypes and takes row 0, which is why the loop
			// starts at 1.
			this.UpdateSingleLabelFrom(heroData, heroData.Parameters.BattlePower(), 0, ParamType.BattlePower, false);
			for (int i = 1; i < ValueLabelList.Length; i++)
			{
				ParamType pt = BattleParamTypes[i - 1];
				if (pt == ParamType.BattlePower)
				{
					NameLabelList[i].text = string.Empty;
					ValueLabelList[i].text = string.Empty;
					if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
					{
						MaxValueLabelList[i].text = string.Empty;
					}
					continue;
				}

				float totalValue = 0.0f;
				bool isPercent = false;
				// Rate stats come back as fractions and are scaled by 100 with isPercent set, so a
				// Block of 0.253 is passed on as 25.3.
				switch (pt)
				{
					case ParamType.MaxHp:
						totalValue = heroData.Parameters.MaxHP(false);
						break;
					case ParamType.DealingPower:
						// Dealing power uses the hero's own type, while durability and resist
						// below ask for physical and magic defence respectively.
						totalValue = heroData.Parameters.Attack(false, heroData.HeroType);
						break;
					case ParamType.DurabilityPower:
						totalValue = heroData.Parameters.Defence(false, HeroType.HeroTypePhysical);
						break;
					case ParamType.Resist:
						totalValue = heroData.Parameters.Defence(false, HeroType.HeroTypeMagic);
						break;
					case ParamType.Block:
						totalValue = heroData.Parameters.Block(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.BlockReduceDamage:
						totalValue = heroData.Parameters.BlockReduceDamage(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.Accuracy:
						totalValue = heroData.Parameters.Accuracy(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.Critical:
						totalValue = heroData.Parameters.Critical(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.Dodge:
						totalValue = heroData.Parameters.Dodge(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.CriticalDamage:
						totalValue = heroData.Parameters.CriticalDamage(false) * 100.0f;
						isPercent = true;
						break;
					case ParamType.ManaGain:
						totalValue = heroData.Parameters.ManaGain(false, heroData.HeroSkill.ActiveSkills[0]);
						break;
					case ParamType.Mana:
						totalValue = heroData.Parameters.MaxMana(false);
						break;
					case ParamType.ExplorationPoint:
						totalValue = heroData.Parameters.ExplorationPoint(false);
						// The life-skill points also fill the max column from HeroSpec, but only
						// when that column has entries and a label at this row.
						if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
						{
							MaxValueLabelList[i].text = string.Format("{0}", heroData.HeroSpec.ExplorationMax);
						}
						break;
					case ParamType.BlacksmithPoint:
						totalValue = heroData.Parameters.BlacksmithPoint(false);
						if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
						{
							MaxValueLabelList[i].text = string.Format("{0}", heroData.HeroSpec.BlacksmithMax);
						}
						break;
					case ParamType.CookPoint:
						totalValue = heroData.Parameters.CookPoint(false);
						if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
						{
							MaxValueLabelList[i].text = string.Format("{0}", heroData.HeroSpec.CookMax);
						}
						break;
					case ParamType.AlchemyPoint:
						totalValue = heroData.Parameters.AlchemyPoint(false);
						if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
						{
							MaxValueLabelList[i].text = string.Format("{0}", heroData.HeroSpec.AlchemyMax);
						}
						break;
					case ParamType.BuildPoint:
						totalValue = heroData.Parameters.BuildPoint(false);
						if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
						{
							MaxValueLabelList[i].text = string.Format("{0}", heroData.HeroSpec.BuildMax);
						}
						break;
					case ParamType.AdDeckPoint:
						return;
					case ParamType.BattlePower:
						throw new Exception("Invalid ParamType!");
				}
				UpdateSingleLabelFrom(heroData, totalValue, i, pt, isPercent);
			}
		}

		void UpdateSingleLabelFrom(HeroData heroData, float totalValue, int labelIndex, ParamType pType, bool isPercent)
		{
			UILabel nameLabel = NameLabelList[labelIndex];
			UILabel valueLabel = ValueLabelList[labelIndex];

			if (pType == ParamType.BattlePower)
			{
				nameLabel.text = ConstString.UI_BattlePower;
				valueLabel.text = ((int)totalValue).ToString();
				return;
			}

			// Magic heroes see the resist-power name for dealing power and other heroes see the
			// attack-power name; the value is the same Attack figure either way.
			if (pType == ParamType.DealingPower)
			{
				if (heroData.HeroType == HeroType.HeroTypeMagic)
				{
					nameLabel.text = GameInstance.Instance.StatNameSpec.FindByType(ParamType.ResistPower);
				}
				else
				{
					nameLabel.text = GameInstance.Instance.StatNameSpec.FindByType(ParamType.AttackPower);
				}
			}
			else
			{
				nameLabel.text = GameInstance.Instance.StatNameSpec.FindByType(pType);
			}

			// Whole-number stats are truncated, not rounded, so 123.9 shows as "123"; mana gain
			// keeps its fraction through the default float format.
			if (isPercent == false)
			{
				if (pType == ParamType.ManaGain)
				{
					valueLabel.text = (totalValue).ToString();
				}
				else
				{
					valueLabel.text = ((int)totalValue).ToString();
				}
			}
			// Decimal places shrink as the value grows: 150 gives "150%", 25.3 gives "25.3%" and 5
			// gives "5.00%"; "000" rounds, so 150.6 gives "151%".
			if (isPercent == true)
			{
				if (totalValue >= 100.0f)
				{
					valueLabel.text = totalValue.ToString("000");
				}
				else if (totalValue >= 10.0f)
				{
					valueLabel.text = totalValue.ToString("00.0");
				}
				else
				{
					valueLabel.text = totalValue.ToString("0.00");
				}
				valueLabel.text += "%";
			}
		}

		public void Clear()
		{
			// Row 0, the battle power row, is left untouched.
			for (int i = 1; i < ValueLabelList.Length; i++)
			{
				NameLabelList[i].text = string.Empty;
				ValueLabelList[i].text = string.Empty;
				if (MaxValueLabelList.Length > 0 && MaxValueLabelList[i] != null)
				{
					MaxValueLabelList[i].text = string.Empty;
				}
			}

			if (AbbreviationDescLabel != null)
			{
				AbbreviationDescLabel.text = string.Empty;
			}
		}
	}
}
