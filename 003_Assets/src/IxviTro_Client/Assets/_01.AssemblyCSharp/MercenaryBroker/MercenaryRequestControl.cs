/*
 * Fills one mercenary request card from a MercenaryBrokerSpec: localized title and client name, a
 * clear-condition area, button captions and a main-quest hint icon. Init must run first, because
 * it stores the spec that the button handlers pass on to the detail and trade windows. The
 * condition area takes one of three layouts: honor-hero text for UniqueID 1000, a single "always"
 * line when isAlways is set, or a grade plus up to two condition strings.
 */
using Inn.Network.API.Definitions.Spec;
using Inn.Network.API.Definitions.Types;
using UnityEngine;

public class MercenaryRequestControl : MonoBehaviour
{
	public UILabel TitleLabel;

	public UILabel clientName;

	public UILabel ClearConditionTitleLabel;

	public GameObject ClearConditionSingle;

	public UILabel ClearConditionSingleLabel;

	public GameObject ClearConditionMultiple;

	public UILabel ClearConditionGradeLabel;

	public UILabel ClearConditionMultipleLabel;

	public UILabel ClearConditionHonorHero;

	public UILabel DetailViewButtonLabel;

	public UILabel VolunteerButtonLabel;

	public GameObject MainQuestNotiIcon;

	private MercenaryBrokerSpec spec;

	public void Init(MercenaryBrokerSpec spec, bool isAlways)
	{
		this.spec = spec;
		TitleLabel.text = GameInstance.Instance.MercenaryBrokerLang.FindByName(spec.UITitleName);
		// Optional labels are null-checked, so a card prefab may leave them unassigned; the title
		// label has no check and must be assigned.
		if (clientName != null)
		{
			clientName.text = GameInstance.Instance.MercenaryBrokerLang.FindByName(spec.UIClientName);
		}
		// Any spec other than UniqueID 1000 clears the honor text and follows isAlways; 1000
		// ignores isAlways and shows only the honor-hero line, with empty grade and condition
		// text.
		if (spec.UniqueID != 1000)
		{
			if (ClearConditionHonorHero != null)
			{
				ClearConditionHonorHero.text = string.Empty;
			}
			SetClearCondition(isAlways);
		}
		else
		{
			ClearConditionTitleLabel.text = ConstString.UI_MercenaryBroker_ConditionTitle;
			ClearConditionSingle.SetActive(false);
			ClearConditionMultiple.SetActive(true);
			ClearConditionGradeLabel.text = string.Empty;
			ClearConditionMultipleLabel.text = string.Empty;
			ClearConditionHonorHero.text = ConstString.UI_MercenaryBroker_HonorHero;
		}
		if (DetailViewButtonLabel != null)
		{
			DetailViewButtonLabel.text = ConstString.UI_Trade_ShowDetailButtonText;
		}
		if (VolunteerButtonLabel != null)
		{
			VolunteerButtonLabel.text = ConstString.UI_ApplyForTradingButtonText;
		}
		// The icon is shown only while the checker reports a pending mercenary-volunteer mission
		// for the broker.
		if (MainQuestNotiIcon != null)
		{
			if (MainQuestNotifyIconChecker.NeedMainQuestNotification(PubRareRequestPlayType.MercenaryBroker, PubRareRequestMissionType.Mercenary_Voluteer, string.Empty))
			{
				MainQuestNotiIcon.SetActive(true);
			}
			else
			{
				MainQuestNotiIcon.SetActive(false);
			}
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
		// The condition label is hidden first and reshown only when Condition1 is set, so
		// Condition2 is never shown on its own.
		ClearConditionMultipleLabel.gameObject.SetActive(false);
		// Shows the grade value plus one: a Grade with value 0 reads "1".
		ClearConditionGradeLabel.text = ((int)(spec.Grade + 1)).ToString();
		if (spec.Condition1 != MercenaryConditionType.DoNotCare)
		{
			ClearConditionMultipleLabel.gameObject.SetActive(true);
			string conditionString = MercenaryConditionTypeProcedure.GetConditionString(spec.Condition1, spec.ConditionValue1);
			// The leading comma lets the text follow the grade label, e.g. ", A" or ", A, B" with
			// both conditions.
			ClearConditionMultipleLabel.text = string.Format(", {0}", conditionString);
			if (spec.Condition2 != MercenaryConditionType.DoNotCare)
			{
				string conditionString2 = MercenaryConditionTypeProcedure.GetConditionString(spec.Condition2, spec.ConditionValue2);
				ClearConditionMultipleLabel.text = string.Format(", {0}, {1}", conditionString, conditionString2);
			}
		}
	}

	public void OnDetailViewButtonClicked()
	{
		UiWinMercenaryTradeDetail.Create(spec);
	}

	public void OnVolunteerButtonClicked()
	{
		UiWinMercenaryTrade.Create(spec, null);
	}

	/// <summary>
	/// Passing a hero switches the trade window to its tutorial path, which skips the resident-hero
	/// and high-grade checks.
	/// </summary>
	public void OnButtonClicked_OnVolunteerButtonForTutorial(HeroData tutoHero)
	{
		UiWinMercenaryTrade.Create(spec, tutoHero);
	}
}
