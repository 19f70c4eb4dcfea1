/*
 * Lets the player pick heroes to hand over for one mercenary request and sends the trade. Create
 * stores the spec and optional tutorial hero before Init, since Init reads both to set the
 * clear-condition area and build the hero list. The list shows heroes that pass the grade filter
 * and both condition filters; tapping toggles a hero in selectedHeroList and every change recounts
 * the rewards. Confirming runs a chain of checks and dialogs that ends in Send.
 */
using System;
using System.Collections.Generic;
using Assets._02.Scripts.UI2.Win.WinIventory;
using Inn.Network.API.Definitions.ItemGen;
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using System.Linq;
using UnityEngine;

public class UiWinMercenaryTrade : UiWindow
{
	public UILabel TradeInfoTitle;

	public UILabel WarningMessage;

	public UILabel FixedRewardListText;

	public UILabel RandomRewardListText;

	public UiWinMercenaryTradeRewardIconControl RewardIconControl;

	public UILabel CandidateListTitle;

	public InventoryControllerHero HeroController;

	public GameObject EmptyCandidatesMessageGroup;

	public UILabel EmptyCandidatesMessage;

	public UILabel ClearConditionTitleLabel;

	public GameObject ClearConditionSingle;

	public UILabel ClearConditionSingleLabel;

	public GameObject ClearConditionMultiple;

	public UILabel ClearConditionGradeLabel;

	public UILabel ClearConditionMultipleLabel;

	public UILabel ClearConditionHonorHero;

	public GameObject ClearConditionNormal;

	public GameObject ClearConditionHonor;

	public UILabel ClearConditionMoreDetailLabel;

	public UILabel CancelButtonText;

	public UILabel SendButtonText;

	public GameObject OKButtonForTutorial;

	private MercenaryBrokerSpec tradeSpec;

	/// <summary>
	/// Heroes currently ticked; each AddHero or RemoveHero call recounts the rewards from this
	/// list.
	/// </summary>
	private List<HeroData> selectedHeroList = new List<HeroData>();

	private int totalHonorPoint;

	private int totalGold;

	private int totalGem;

	private int totalStamina;

	/// <summary>
	/// Non-null only when opened from the tutorial entry; it switches the list to the tutorial
	/// build, lifts the resident-hero and high-grade checks, and makes Send complete the tutorial
	/// step.
	/// </summary>
	private HeroData tutoHero;

	/// <summary>
	/// Hired heroes that must remain after the trade, outside the tutorial.
	/// </summary>
	private int MinimumResidentHeroCountLimit = 4;

	public static UiWinMercenaryTrade Create(MercenaryBrokerSpec spec, HeroData tutoHero = null)
	{
		UiWinMercenaryTrade uiWinMercenaryTrade = MainUiConnector.Instance.WindowStack.PushWindow("UI2/Window/MercenaryBroker/WinMercenaryTrade") as UiWinMercenaryTrade;
		uiWinMercenaryTrade.tradeSpec = spec;
		uiWinMercenaryTrade.tutoHero = tutoHero;
		uiWinMercenaryTrade.Init();
		uiWinMercenaryTrade.Show();
		return uiWinMercenaryTrade;
	}

	private void Init()
	{
		TradeInfoTitle.text = ConstString.UI_MercenaryTradeTitleModify_Modified;
		WarningMessage.text = ConstString.UI_Mercenary_Warning;
		FixedRewardListText.text = ConstString.UI_Mercenary_FixedRewards;
		RandomRewardListText.text = ConstString.UI_Mercenary_RandomRewards;
		SetEmptyCandidtaesMessage();
		CandidateListTitle.text = ConstString.UI_Mercenary_CandidateListLabel;
		CancelButtonText.text = ConstString.Cancel;
		SendButtonText.text = ConstString.Confirm;
		SetCandidates();
		RewardIconControl.Init(tradeSpec);
	}

	/// <summary>
	/// Besides the empty-list message, sets the clear-condition area: UniqueID 1000 gets the honor
	/// layout with its detail line; any other spec uses the single layout only when UniqueID is 1.
	/// </summary>
	private void SetEmptyCandidtaesMessage()
	{
		EmptyCandidatesMessage.text = ConstString.UI_Mercenary_NoCandidates;
		if (tradeSpec.UniqueID != 1000)
		{
			if (ClearConditionHonorHero != null)
			{
				ClearConditionHonorHero.text = string.Empty;
			}
			SetClearCondition(tradeSpec.UniqueID == 1);
		}
		else
		{
			ClearConditionTitleLabel.text = ConstString.UI_MercenaryBroker_ConditionTitle;
			ClearConditionSingle.SetActive(false);
			ClearConditionMultiple.SetActive(true);
			ClearConditionNormal.SetActive(false);
			ClearConditionHonor.SetActive(true);
			ClearConditionGradeLabel.text = string.Empty;
			ClearConditionMultipleLabel.text = string.Empty;
			ClearConditionHonorHero.text = ConstString.UI_MercenaryBroker_HonorHero;
			ClearConditionMoreDetailLabel.text = ConstString.UI_MercenaryBroker_HonorHeroDetailRequirement;
		}
	}

	private void SetClearCondition(bool isAlways)
	{
		if (isAlways)
		{
			SetSingleClearCondition();
		}
		else
		{
			SetMultipleClearConditions();
		}
	}

	private void SetSingleClearCondition()
	{
		ClearConditionSingle.SetActive(true);
		ClearConditionMultiple.SetActive(false);
		ClearConditionSingleLabel.text = ConstString.UI_MercenaryBroker_ConditionAlways;
	}

	private void SetMultipleClearConditions()
	{
		ClearConditionTitleLabel.text = ConstString.UI_MercenaryBroker_ConditionTitle;
		ClearConditionSingle.SetActive(false);
		ClearConditionMultiple.SetActive(true);
		// Unlike the request card, this window also switches between the normal and honor
		// condition groups.
		ClearConditionNormal.SetActive(true);
		ClearConditionHonor.SetActive(false);
		ClearConditionMultipleLabel.gameObject.SetActive(false);
		ClearConditionGradeLabel.text = ((int)(tradeSpec.Grade + 1)).ToString();
		if (tradeSpec.Condition1 != MercenaryConditionType.DoNotCare)
		{
			ClearConditionMultipleLabel.gameObject.SetActive(true);
			string conditionString = MercenaryConditionTypeProcedure.GetConditionString(tradeSpec.Condition1, tradeSpec.ConditionValue1);
			ClearConditionMultipleLabel.text = string.Format(", {0}", conditionString);
			if (tradeSpec.Condition2 != MercenaryConditionType.DoNotCare)
			{
				string conditionString2 = MercenaryConditionTypeProcedure.GetConditionString(tradeSpec.Condition2, tradeSpec.ConditionValue2);
				ClearConditionMultipleLabel.text = string.Format(", {0}, {1}", conditionString, conditionString2);
			}
		}
	}

	private void SetCandidates()
	{
		// Sort, filters and icon settings are applied before the list is created, so they are in
		// place when the list is built.
		HeroController.SetSortActionTypeFirst();
		HeroController.Filter += HeroGradeFilter;
		HeroController.Filter += HeroConditionFilter;
		HeroController.SetAutoBlindIcon();
		HeroController.SetAutoStatusLabel();
		if (tutoHero != null)
		{
			HeroController.CreateListContentsForTutorial(tutoHero);
		}
		else
		{
			HeroController.CreateListContents(selectedHeroList, false, false);
		}
		// A long press opens hero details for any hero; a short tap toggles selection only for
		// heroes whose action type is DoNothing, flipping check state and button color together.
		HeroController.Clicked += delegate(InventoryIconContext<HeroData> icon, bool isLongPress)
		{
			if (!(icon.TargetData == null))
			{
				if (isLongPress)
				{
					UIWinPopUpHeroDetail.CreateWithIcons(icon.TargetData, null);
				}
				else if (icon.TargetData.ActionType.IsActionType(HeroActionType.DoNothing))
				{
					if (icon.IsChecked)
					{
						icon.IsChecked = false;
						icon.IsButtonColorActive = true;
						RemoveHero(icon.TargetData);
					}
					else
					{
						icon.IsChecked = true;
						icon.IsButtonColorActive = false;
						AddHero(icon.TargetData);
					}
				}
			}
		};
		// The empty-candidates message shows only when the built list holds no icons.
		if (HeroController.IconDataList.Length > 0)
		{
			EmptyCandidatesMessageGroup.SetActive(false);
			return;
		}
		EmptyCandidatesMessageGroup.SetActive(true);
	}

	/// <summary>
	/// UniqueID 1000 accepts heroes up to Rare; every other spec accepts heroes at or above its
	/// grade.
	/// </summary>
	private bool HeroGradeFilter(HeroData hero)
	{
		if (tradeSpec.UniqueID == 1000)
		{
			if (hero.HeroSpec.Grade <= HeroGrade.Rare)
			{
				return true;
			}
			return false;
		}
		if (hero.HeroSpec.Grade >= tradeSpec.Grade)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Both conditions must pass; DoNotCare passes, so a spec with only Condition1 set filters on
	/// that one alone.
	/// </summary>
	private bool HeroConditionFilter(HeroData hero)
	{
		return ConditionFilter(tradeSpec.Condition1, tradeSpec.ConditionValue1, hero) && ConditionFilter(tradeSpec.Condition2, tradeSpec.ConditionValue2, hero);
	}

	/// <summary>
	/// Stat conditions pass when the stat is at least value, e.g. BuildClass with value 30 accepts
	/// a build point of exactly 30; class and gender cases ignore value, and a type with no case
	/// here yields false.
	/// </summary>
	private bool ConditionFilter(MercenaryConditionType type, float value, HeroData hero)
	{
		bool result = false;
		if (type != MercenaryConditionType.DoNotCare)
		{
			switch (type)
			{
			case MercenaryConditionType.None:
				result = true;
				break;
			case MercenaryConditionType.BuildClass:
				if (hero.Parameters.BuildPoint(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.BlacksmithClass:
				if (hero.Parameters.BlacksmithPoint(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.ExploreClass:
				if (hero.Parameters.ExplorationPoint(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.CookClass:
				if (hero.Parameters.CookPoint(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.AlchemistClass:
				if (hero.Parameters.AlchemyPoint(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.ClericJob:
				if (hero.HeroSpec.HeroClassType == ClassType.CLERIC)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.WarriorJob:
				if (hero.HeroSpec.HeroClassType == ClassType.ASSASSIN)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.WizardJob:
				if (hero.HeroSpec.HeroClassType == ClassType.WIZARD)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.KnightJob:
				if (hero.HeroSpec.HeroClassType == ClassType.KNIGHT)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.ArcherJob:
				if (hero.HeroSpec.HeroClassType == ClassType.ARCHER)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.MaleGender:
				if (hero.HeroSpec.GenderType == GenderType.MALE)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.FemaleGender:
				if (hero.HeroSpec.GenderType == GenderType.FEMALE)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.Attack:
				if (hero.Parameters.Attack(false, hero.HeroType) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.PhysicalDefence:
				if (hero.Parameters.Defence(false, HeroType.PLAYER) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.ArcaneDefence:
				if (hero.Parameters.Defence(false, HeroType.PET) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.Accuracy:
				if (hero.Parameters.Accuracy(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.MaxHP:
				if (hero.Parameters.MaxHP(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.AgilityPoint:
				if (hero.Parameters.Dodge(false) >= value)
				{
					result = true;
				}
				break;
			case MercenaryConditionType.Level:
				if ((float)hero.CurrentLevel >= value)
				{
					result = true;
				}
				break;
			// These two cases return at once on success and otherwise fall through to false; both
			// need the hero at its spec's max level, plus "Honor" in the unique name or evolution
			// level 4.
			case MercenaryConditionType.HonorRequirement:
				if (hero.HeroSpec.UniqueName.Contains("Honor") && hero.CurrentLevel == hero.HeroSpec.MaxLevel)
				{
					return true;
				}
				break;
			case MercenaryConditionType.RegendaryRequirement:
				if (hero.HeroSpec.EvolutionLevel == 4 && hero.CurrentLevel == hero.HeroSpec.MaxLevel)
				{
					return true;
				}
				break;
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	private void AddHero(HeroData hero)
	{
		selectedHeroList.Add(hero);
		ResetRewardCounts();
	}

	private void RemoveHero(HeroData hero)
	{
		selectedHeroList.Remove(hero);
		ResetRewardCounts();
	}

	/// <summary>
	/// Totals are rebuilt from scratch on each change. For normal specs, honor points come per hero
	/// from grade and level, while gem, gold and stamina scale with the count: Gold 100 with 3
	/// heroes gives 300.
	/// </summary>
	private void ResetRewardCounts()
	{
		if (tradeSpec.UniqueID != 1000)
		{
			totalHonorPoint = 0;
			for (int i = 0; i < selectedHeroList.Count; i++)
			{
				HeroGrade grade = selectedHeroList[i].HeroSpec.Grade;
				int level = selectedHeroList[i].CurrentLevel;
				totalHonorPoint += CommonCalculator.TradeHeroRewardHonorPoint(tradeSpec, grade, level);
			}
			totalGem = tradeSpec.Gem * selectedHeroList.Count;
			totalGold = tradeSpec.Gold * selectedHeroList.Count;
			totalStamina = tradeSpec.Stamina * selectedHeroList.Count;
			RewardIconControl.ResetRewardCount(totalHonorPoint, totalGem, totalGold, totalStamina);
		}
		else
		{
			totalHonorPoint = 0;
			for (int j = 0; j < selectedHeroList.Count; j++)
			{
				// Each hero's honor shop price is tripled and truncated: a price of 12.5 gives 37.
				totalHonorPoint += (int)(GameInstance.Instance.PlayerData.HonorShopDataManager.HonorHeroPrice(selectedHeroList[j].HeroSpec.UniqueName) * 3f);
			}
			RewardIconControl.ResetRewardCount(totalHonorPoint);
		}
	}

	/// <summary>
	/// Each failed check shows its message and stops; passing all of them opens a red warning
	/// confirmation whose OK leads to CheckHeroRarity.
	/// </summary>
	public void OnConfirmButtonClicked()
	{
		if (selectedHeroList.Count == 0)
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_NoSelectedHeroPopUpMsg);
			return;
		}
		if (GameInstance.Instance.PlayerData.InventoryData.IsUsingTemporarySlots(InventoryType.HERO))
		{
			CommonProcedure.CreateNotEnoughInventoryPopUp(InventoryType.HERO);
			return;
		}
		if (!CheckRemainHeroCountLimit())
		{
			UiWinSimpleNotification.CreateA1(ConstString.UI_Mercenary_Warning4Herores);
			return;
		}
		// Up to main quest index 22, the trade must leave at least one hired Normal hero: with 2
		// hired and both selected, 2 - 2 = 0 < 1 blocks it, and the message names quest 22's
		// title.
		if (GameInstance.Instance.PlayerData.MainQuestDataManager.CurrQuestIndex <= 22)
		{
			if (HiredHeroCountProcedure.HiredHeroCount(HeroGrade.Normal) - selectedHeroList.Where((HeroData x) => x.HeroSpec.Grade == HeroGrade.Normal).Count() < 1)
			{
				MainQuestSpec mainQuestSpec = GameInstance.Instance.MainQuestSpecManager.FindQuestByIndex(22);
				UiWinSimpleNotification.CreateA1(string.Format(ConstString.UI_Mercenary_WarningGrade1Herore, GameInstance.Instance.PubRequestTitleLang.FindByName(mainQuestSpec.UiNameID)));
				return;
			}
		}
		UiWinSimpleConfirm uiWinSimpleConfirm = UiWinSimpleConfirm.CreateB1(ConstString.UI_Mercenary_WarningConfirm, CheckHeroRarity);
		uiWinSimpleConfirm.SetMessageColor(new Color(0.7647059f, 0f, 0f));
	}

	private bool CheckRemainHeroCountLimit()
	{
		// With 6 hired heroes and 3 selected, 6 - 3 = 3 is below 4 and fails; a tutorial hero
		// skips this check.
		if (GameInstance.Instance.PlayerData.HeroManager.AllHiredHeroes.Count - selectedHeroList.Count < MinimumResidentHeroCountLimit && tutoHero == null)
		{
			return false;
		}
		return true;
	}

	private void CheckHeroRarity()
	{
		// Any hero of Honor grade or above needs an extra confirmation, except in the tutorial;
		// both paths continue to the party check.
		if (selectedHeroList.Any((HeroData hero) => hero.HeroSpec.Grade >= HeroGrade.Honor) && tutoHero == null)
		{
			WinHighGradeIncludedNotification.Create(ConstString.UI_PopUp_HighGradeHeroIncludedMsg_Modified, ConstString.UI_PopUp_HighGradeHeroIncludedConfirm, CheckHeroesAreInParty, null);
		}
		else
		{
			CheckHeroesAreInParty();
		}
	}

	private void CheckHeroesAreInParty()
	{
		// Heroes in a party need one more confirmation; otherwise the trade is sent right away.
		if (FormationDataManager.IsHeroesInParty(selectedHeroList))
		{
			UiWinSimpleConfirm.CreateB1(ConstString.UI_MercenaryIncludesHeroesInParty, Send, null);
		}
		else
		{
			Send();
		}
	}

	private void Send()
	{
		int uniqueID = tradeSpec.UniqueID;
		// The trade callback either removes the traded heroes from parties or, in the tutorial,
		// completes the current tutorial action instead.
		if (tutoHero == null)
		{
			GameInstance.Instance.MercenaryBrokerManager.TryToTrade(uniqueID, selectedHeroList, delegate
			{
				GameInstance.Instance.PlayerData.FormationDataManager.RemoveHeroesInParty(selectedHeroList);
			});
		}
		else
		{
			GameInstance.Instance.MercenaryBrokerManager.TryToTrade(uniqueID, selectedHeroList, delegate
			{
				GameInstance.Instance.TutorialManager.CurrentSequenceActionCompleted();
			});
		}
	}
}
